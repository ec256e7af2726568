/*
 * Names two Eload instrument models numbered from zero, plus NONE at -1.
 */
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Communication
{
  public enum EloadInstrument
 {
    NONE = -1,
    Keithley_2380 = 0,
    Chroma_63123A = 1
}
  }
