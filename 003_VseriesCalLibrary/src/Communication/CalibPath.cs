/*
 * Lists calibration paths, with OFF implicitly zero and the others numbered one to seven.
 */
namespace VseriesCalLibrary.Communication
{
public enum CalibPath
{
    OFF,
    VBUS = 			1,
    VBUS_SENSE = 	2,
    CC1 = 			3,
    CC2 = 			4,
    DPLUS = 		5,
    PowerSupply =	6,
    ELoad =		    7
}
}
