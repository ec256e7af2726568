using System;

namespace AppFrameWork
{
    /// <summary>
    /// Length of a message type, kept the way DescriptionAttribute keeps its text.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class MessageLengthAttribute : Attribute
    {
        public MessageLengthAttribute(double messageLength) { MessageLength = messageLength; }
        public double MessageLength { get; }
    }

    /// <summary>
    /// Coil voltage of a coil type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class CoilVoltageAttribute : Attribute
    {
        public CoilVoltageAttribute(string coilVoltage) { CoilVoltage = coilVoltage; }
        public string CoilVoltage { get; }
    }

    /// <summary>
    /// Coil modulation of a coil type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class CoilModulationAttribute : Attribute
    {
        public CoilModulationAttribute(string coilModulation) { CoilModulation = coilModulation; }
        public string CoilModulation { get; }
    }

    /// <summary>
    /// Coil load of a coil type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class CoilLoadAttribute : Attribute
    {
        public CoilLoadAttribute(string coilLoad) { CoilLoad = coilLoad; }
        public string CoilLoad { get; }
    }

    /// <summary>
    /// Power transfer phase load of a coil type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PTPhaseLoadAttribute : Attribute
    {
        public PTPhaseLoadAttribute(string ptPhaseLoad) { PTPhaseLoad = ptPhaseLoad; }
        public string PTPhaseLoad { get; }
    }

    /// <summary>
    /// Received power offset of a coil type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class RPOffsetAttribute : Attribute
    {
        public RPOffsetAttribute(string rpOffset) { RPOffset = rpOffset; }
        public string RPOffset { get; }
    }
}
