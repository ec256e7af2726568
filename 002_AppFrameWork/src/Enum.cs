/*
 * Declares the enumerations the application shares: wattage bands, message kinds, packet
 * transports, polling buckets, phases, probing channels and small option sets. PotentialPower and
 * MsgType attach data to each member through attributes. DescriptionAttribute holds display text,
 * DefaultValueAttribute holds a separate number for PotentialPower, and MessageLength holds a
 * number for each MsgType member. Attribute data can only be read by reflection on the member's
 * field, since casting a member to int yields just its enum value. No enum here carries [Flags],
 * so values are compared, not combined.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace AppFrameWork
{
	/// <summary>
	/// Members take implicit values 0 to 7 in declaration order, and these differ from their
	/// DefaultValue numbers. For example, _Lessthan12W casts to 4 but carries DefaultValue 11, so
	/// code that stores or compares bands must keep to one of the two. Inserting a member shifts
	/// the int value of every later one.
	/// </summary>
	public enum PotentialPower
	{
		/// <summary>
		/// The DefaultValue numbers rise in declaration order (5, 6, 7, 8, 11, 12, 14, 15), so
		/// sorting by enum value or by DefaultValue gives the same order.
		/// </summary>
		[Description("<=5W")]
		[DefaultValue(5)]
		_Lessthan5W,

		[Description(">5W")]
		[DefaultValue(6)]
		_GreaterthanandEqualto5W,

		[Description("<8W")]
		[DefaultValue(7)]
		_Lessthan8W,

		[Description(">=8W")]
		[DefaultValue(8)]
		_GreaterthanandEqualto8W,

		[Description("<12W")]
		[DefaultValue(11)]
		_Lessthan12W,

		[Description(">=12W")]
		[DefaultValue(12)]
		_GreaterthanandEqualto12W,

		[Description("<15W")]
		[DefaultValue(14)]
		_Lessthan15W,

		[Description(">=15W")]
		[DefaultValue(15)]
		_GreaterthanandEqualto15W
	}

	/// <summary>
	/// Every member has an explicit value, so a received code can be cast straight to a member.
	/// Values come in several widths: one byte, two bytes with a high byte of 0xFF or 0xFC, and
	/// three bytes with a top byte of 0xFF. Some codes are written in decimal instead. Members are
	/// not declared in numeric order, and Enum.GetValues returns them sorted by value. If two
	/// members shared a value, ToString could return either name.
	/// </summary>
	public enum MsgType
	{	
		/// <summary>
		/// For most one-byte codes, MessageLength follows the high nibble and grows by 5.5 per
		/// step. It is 21.75 for 0x0_ and 0x1_, 27.25 for 0x2_, 32.75 for 0x3_, and so on up to
		/// 60.25 for 0x8_.
		/// </summary>
		[Description("Signal strength")]
		[MessageLength(21.75)]
		Signal_Strength = 0x01,	

		[Description("End Power Transfer")]
		[MessageLength(21.75)]
		End_Power_Transfer = 0x02,

		[Description("Control Error")]
		[MessageLength(21.75)]
		Control_Error = 0x03,

		[Description("8 bit Received Power")]
		[MessageLength(21.75)]
		_8_bit_Received_Power = 0x04,

		[Description("Charge Status")]
		[MessageLength(21.75)]
		Charge_Status = 0x05,

		[Description("Power control hold off")]
		[MessageLength(21.75)]
		Power_Control_Hold_off = 0x06,

		[Description("General Request")]
		[MessageLength(21.75)]
		General_Request = 0x07,

		[Description("Renegotiate")]
		[MessageLength(21.75)]
		Renegotiate = 0x09,

		[Description("Proprietary(0x18)")]
		[MessageLength(21.75)]
		Proprietary_0x18 = 0x18,

		[Description("Proprietary(0x19)")]
		[MessageLength(21.75)]
		Proprietary_0x19 = 0x19,

		[Description("DSR")]
		[MessageLength(21.75)]
		Data_Stream_Response = 0x15,

		[Description("ADT/1e")]
		[MessageLength(21.75)]
		Auxiliary_Data_Transport_1_Even = 0x16,

		[Description("ADT/1o")]
		[MessageLength(21.75)]
		Auxiliary_Data_Transport_1_Odd = 0x17,

		[Description("Specific Request")]
		[MessageLength(27.25)]
		Specific_Request = 0x20,
		
		[Description("FOD Status")]
		[MessageLength(27.25)]
		FOD_Status = 0x22,

		[Description("ADC")]
		[MessageLength(27.25)]
		Auxiliary_Data_Control = 0x25,

		[Description("Proprietary(0x28)")]
		[MessageLength(27.25)]
		Proprietary_0x28 = 0x28,

		[Description("Proprietary(0x29)")]
		[MessageLength(27.25)]
		Proprietary_0x29 = 0x29,

		[Description("ADT/2e")]
		[MessageLength(27.25)]
		Auxiliary_Data_Transport_2_Even = 0x26,

		[Description("ADT/2o")]
		[MessageLength(27.25)]
		Auxiliary_Data_Transport_2_Odd = 0x27,

		[Description("24 bit Received Power")]
		[MessageLength(32.75)]
		_24_bit_Received_Power = 0x31,

		/// <summary>
		/// 0xFC31 keeps the low byte 0x31 and the MessageLength 32.75 of _24_bit_Received_Power.
		/// Likewise, 0xFC04 below keeps 0x04 and 21.75 like _8_bit_Received_Power. The 0xFC high
		/// byte keeps both apart from the one-byte codes.
		/// </summary>
		[Description("16 bit Received Power")]
		[MessageLength(32.75)]
		_16_bit_Received_Power = 0xFC31,

		[Description("Rectified Power")]
		[MessageLength(21.75)]
		Rectified_Power = 0xFC04,

		[Description("Proprietary(0x38)")]
		[MessageLength(32.75)]
		Proprietary_0x38 = 0x38,

		[Description("ADT/3e")]
		[MessageLength(32.75)]
		Auxiliary_Data_Transport_3_Even = 0x36,

		[Description("ADT/3o")]
		[MessageLength(32.75)]
		Auxiliary_Data_Transport_3_Odd = 0x37,

		[Description("Proprietary(0x48)")]
		[MessageLength(38.25)]
		Proprietary_0x48 = 0x48,

		[Description("ADT/4e")]
		[MessageLength(38.25)]
		Auxiliary_Data_Transport_4_Even = 0x46,

		[Description("ADT/4o")]
		[MessageLength(38.25)]
		Auxiliary_Data_Transport_4_Odd = 0x47,

		[Description("Configuration")]
		[MessageLength(43.75)]
		Configuration = 0x51,

		[Description("WPID(0x54)")]
		[MessageLength(43.75)]
		WPID_MSB = 0x54,

		[Description("WPID(0x55)")]
		[MessageLength(43.75)]
		WPID_LSB = 0x55,

		[Description("Proprietary(0x58)")]
		[MessageLength(43.75)]
		Proprietary_0x58 = 0x58,

		[Description("ADT/5e")]
		[MessageLength(43.75)]
		Auxiliary_Data_Transport_5_Even = 0x56,

		[Description("ADT/5o")]
		[MessageLength(43.75)]
		Auxiliary_Data_Transport_5_Odd = 0x57,

		[Description("Proprietary(0x68)")]
		[MessageLength(49.25)]
		Proprietary_0x68 = 0x68,

		[Description("ADT/6e")]
		[MessageLength(49.25)]
		Auxiliary_Data_Transport_6_Even = 0x66,
		
		[Description("ADT/6o")]
		[MessageLength(49.25)]
		Auxiliary_Data_Transport_6_Odd = 0x67,

		[Description("Identification")]
		[MessageLength(54.75)]
		Identification = 0x71,

		[Description("Proprietary(0x78)")]
		[MessageLength(54.75)]
		Proprietary_0x78 = 0x78,

		[Description("ADT/7e")]
		[MessageLength(54.75)]
		Auxiliary_Data_Transport_7_Even = 0x76,

		[Description("ADT/7o")]
		[MessageLength(54.75)]
		Auxiliary_Data_Transport_7_Odd = 0x77,

		/// <summary>
		/// These are written in decimal. 13222 and 13223 differ only in the lowest bit, as do
		/// 13286/13287 and 13308/13309, which matches the even/odd pairing of the one-byte ADT
		/// codes such as 0x16/0x17. MessageLength is 0 here, as on most multi-byte and decimal
		/// members.
		/// </summary>
		[Description("ADT/12e")]
		[MessageLength(0)]
		Auxiliary_Data_Transport_12_Even = 13222,

		[Description("ADT/12o")]
		[MessageLength(0)]
		Auxiliary_Data_Transport_12_Odd = 13223,

		[Description("ADT/21e")]
		[MessageLength(0)]
		Auxiliary_Data_Transport_21_Even = 13286,

		[Description("ADT/21o")]
		[MessageLength(0)]
		Auxiliary_Data_Transport_21_Odd = 13287,

		[Description("ADT/27e")]
		[MessageLength(0)]
		Auxiliary_Data_Transport_27_Even = 13308,

		[Description("ADT/27o")]
		[MessageLength(0)]
		Auxiliary_Data_Transport_27_Odd = 13309,

		[Description("Extended Identification")]
		[MessageLength(60.25)]
		Extended_Identification = 0x81,

		[Description("Proprietary(0x84)")]
		[MessageLength(60.25)]
		Proprietary_0x84 = 0x84,

		[Description("Proprietary(0x86)")]
		[MessageLength(60.25)]
		Proprietary_0x86 = 0x86,

		/// <summary>
		/// Past 0x86, MessageLength rises by 22 per listed code: 60.25 for 0x86, 82.25 for 0xA4,
		/// 104.25 for 0xC4 and 126.25 for 0xE2.
		/// </summary>
		[Description("Proprietary(0xA4)")]
		[MessageLength(82.25)]
		Proprietary_0xA4 = 0xA4,

		[Description("Proprietary(0xC4)")]
		[MessageLength(104.25)]
		Proprietary_0xC4 = 0xC4,

		[Description("Proprietary(0xE2)")]
		[MessageLength(126.25)]
		Proprietary_0xE2 = 0xE2,
		
		/// <summary>
		/// Reserved codes 0x1A to 0x1F take 21.75, the same as the other 0x1_ members.
		/// </summary>
		[Description("Reserved1A")]
		[MessageLength(21.75)]
		Reserved_1A = 0x1A,

		[Description("Reserved1B")]
		[MessageLength(21.75)]
		Reserved_1B = 0x1B,

		[Description("Reserved1C")]
		[MessageLength(21.75)]
		Reserved_1C = 0x1C,

		[Description("Reserved1D")]
		[MessageLength(21.75)]
		Reserved_1D = 0x1D,
		
		[Description("Reserved1E")]
		[MessageLength(21.75)]
		Reserved_1E = 0x1E,

		[Description("Reserved1F")]
		[MessageLength(21.75)]
		Reserved_1F = 0x1F,
		
		/// <summary>
		/// Reserved_1 to Reserved_15 take the consecutive values 0xE4 to 0xF2. Their MessageLength
		/// rises by 5.5 every four codes: 131.75 for 0xE4–0xE7, 137.25 for 0xE8–0xEB, 142.75 for
		/// 0xEC–0xEF and 148.25 for 0xF0–0xF2.
		/// </summary>
		[Description("Reserved1")]
		[MessageLength(131.75)]
		Reserved_1 = 0xE4,

		[Description("Reserved2")]
		[MessageLength(131.75)]
		Reserved_2 = 0xE5,

		[Description("Reserved3")]
		[MessageLength(131.75)]
		Reserved_3 = 0xE6,

		[Description("Reserved4")]
		[MessageLength(131.75)]
		Reserved_4 = 0xE7,

		[Description("Reserved5")]
		[MessageLength(137.25)]
		Reserved_5 = 0xE8,

		[Description("Reserved6")]
		[MessageLength(137.25)]
		Reserved_6 = 0xE9,

		[Description("Reserved7")]
		[MessageLength(137.25)]
		Reserved_7 = 0xEA,

		[Description("Reserved8")]
		[MessageLength(137.25)]
		Reserved_8 = 0xEB,

		[Description("Reserved9")]
		[MessageLength(142.75)]
		Reserved_9 = 0xEC,

		[Description("Reserved10")]
		[MessageLength(142.75)]
		Reserved_10 = 0xED,

		[Description("Reserved11")]
		[MessageLength(142.75)]
		Reserved_11 = 0xEE,

		[Description("Reserved12")]
		[MessageLength(142.75)]
		Reserved_12 = 0xEF,

		[Description("Reserved13")]
		[MessageLength(148.25)]
		Reserved_13 = 0xF0,

		[Description("Reserved14")]
		[MessageLength(148.25)]
		Reserved_14 = 0xF1,

		[Description("Reserved15")]
		[MessageLength(148.25)]
		Reserved_15 = 0xF2,

		/// <summary>
		/// 65282 is 0xFF02. PP_ID 65281 (0xFF01), Charge_stop 65285 (0xFF05), PP_SET 65290 (0xFF0A)
		/// and Tx_Type 65521 (0xFFF1) are also decimal but sit in the same 0xFF__ range as the
		/// hex-written two-byte codes.
		/// </summary>
		[Description("PP TX")]
		[MessageLength(0)]
		PP_TX = 65282,

		/// <summary>
		/// Underscores are C# digit separators, so 0xFF_18_00 equals 0xFF1800, which is 16717824.
		/// The default int underlying type holds these three-byte values.
		/// </summary>
		[Description("End Of Power")]
		[MessageLength(0)]
		End_Of_Power = 0xFF_18_00,

		[Description("Power Role Swap")]
		[MessageLength(0)]
		Power_Role_Swap_Request = 0xFF_18_01,

		/// <summary>
		/// This two-byte 0xFF19 sits next to the three-byte 0xFF_18_00 family. Only the value's
		/// width tells them apart, since both start with 0xFF.
		/// </summary>
		[Description("Extended Control Error")]
		[MessageLength(21.75)]
		Extended_Control_Error = 0xFF19,

		[Description("Power Transmitter Data Not Available")]
		[MessageLength(21.75)]
		Power_Transmitter_Data_Not_Available =0xFF00,

		[Description("Get Request")]
		[MessageLength(0)]
		Get_Request = 0xFF_28_00,

		[Description("Enabled Data Streams")]
		[MessageLength(0)]
		Enabled_Data_Streams = 0xFF29,

		[Description("Simultaneous Data Stream Response")]
		[MessageLength(0)]
		Simultaneous_Data_Stream_Response = 0xFF_38_00,

		[Description("Tx Type")]
		[MessageLength(0)]
		Tx_Type = 65521,

		[Description("Power Transmitter Identification")]
		[MessageLength(32.75)]
		Power_Transmitter_Identification=0xFF30,

		[Description("Power Transmitter Capability")]
		[MessageLength(32.75)]
		Power_Transmitter_Capability =0xFF31,

		[Description("Power Transmitter Extended Capability")]
		[MessageLength(32.75)]
		Power_Transmitter_Extended_Capability =0xFF32,

		[Description("Ping")]
		[MessageLength(0)]
		Ping = 0xFF_38_FF,

		[Description("Simultaneous Auxilory Data Control")]
		[MessageLength(0)]
		Simultaneous_Auxilory_Data_Control = 0xFF_48_00,

		[Description("Report")]
		[MessageLength(0)]
		Report = 0xFF_58_00,

		[Description("Report_")]
		[MessageLength(0)]
		Report_ = 0xFF_5F_00,

		[Description("Power Loss Accounting")]
		[MessageLength(0)]
		Power_Loss_Accounting	= 0xFF_58_01,

		[Description("Power Loss Accounting Extended")]
		[MessageLength(0)]
		Power_Loss_Accounting_Extended = 0xFF68,

		[Description("Power Loss Accounting Parameters Extended")]
		[MessageLength(0)]
		Power_Loss_Accounting_Parameters_Extended = 0xFF_86_00,

		[Description("Power_Loss_Accounting_Parameters")]
		[MessageLength(0)]
		Power_Loss_Accounting_Parameters = 0xFF_78_00,

		[Description("MPP_Extended_Identification")]
		[MessageLength(0)]
		MPP_Extended_Identification = 0xFF_81_FE,

		[Description("Extended_Power_Receiver_Capabilities")]
		[MessageLength(0)]
		Extended_Power_Receiver_Capabilities = 0xFF_84_00,

		/// <summary>
		/// In the SADT codes, the middle byte steps by 0x10 per SADT number, and its lowest bit
		/// separates even from odd. For example, SADT/1e is 0xFF2600, SADT/1o is 0xFF2700, SADT/2e
		/// is 0xFF3600, and so on up to SADT/6o at 0xFF7700.
		/// </summary>
		[Description("SADT/1e")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_1_even = 0xFF_26_00,

		[Description("SADT/1o")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_1_odd = 0xFF_27_00,

		[Description("SADT/2e")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_2_even = 0xFF_36_00,

		[Description("SADT/2o")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_2_odd = 0xFF_37_00,

		[Description("SADT/3e")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_3_even = 0xFF_46_00,

		[Description("SADT/3o")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_3_odd = 0xFF_47_00,

		[Description("SADT/4e")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_4_even = 0xFF_56_00,
		
		[Description("SADT/4o")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_4_odd = 0xFF_57_00,

		[Description("SADT/5e")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_5_even = 0xFF_66_00,

		[Description("SADT/5o")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_5_odd = 0xFF_67_00,

		[Description("SADT/6e")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_6_even = 0xFF_76_00,

		[Description("SADT/6o")]
		[MessageLength(0)]
		Simultaneous_Auxiliary_Data_Transport_6_odd = 0xFF_77_00,


		[Description("Regulation Control Status")]
		[MessageLength(0)]
		Regulation_Control_Status = 0xFF1E03,

		[Description("Voltage Control Status")]
		[MessageLength(0)]
		Voltage_Control_Status = 0xFF1E04,

		[Description("Inverter_Voltage")]
		[MessageLength(0)]
		Inverter_Voltage = 0xFF3F00,

		[Description("Estimated_K")]
		[MessageLength(0)]
		Estimated_K = 0xFF3F02,

		[Description("PTx Error status")]
		[MessageLength(0)]
		PTx_Error_status   = 0xFF_01_00,

		[Description("ND")]
		[MessageLength(0)]
		ND = 43753,

		[Description("MPP:ACK")]
		[MessageLength(0)]
		MPP_ACK=43760,

		[Description("Pong")]
		[MessageLength(0)]
		Pong = 0xFF3FFF,

		[Description("Extended_Power_Transmitter_Identification")]
		[MessageLength(0)]
		Extended_Power_Transmitter_Identification = 0xFF_8F_00,

		[Description("Extended_Power_Transmitter_Extended_Capabilities")]
		[MessageLength(0)]
		Extended_Power_Transmitter_Extended_Capabilities = 0xFF_8F_10,

		//PRX 
		[Description("MPP PRX Proprietary 1A")]
		[MessageLength(0)]
		MPP_PRX_1A = 65306,
		/// <summary>
		/// 65307 is 0xFF1B, and its neighbours 65306, 65322 and 65323 are 0xFF1A, 0xFF2A and
		/// 0xFF2B. So each name's suffix is the low byte of its value.
		/// </summary>
		[Description("MPP PRX Proprietary 1B")]
		[MessageLength(0)]
		MPP_PRX_1B = 65307,
		[Description("MPP PRX Proprietary 2A")]
		[MessageLength(0)]
		MPP_PRX_2A = 65322,
		[Description("MPP PRX Proprietary 2B")]
		[MessageLength(0)]
		MPP_PRX_2B = 65323,
		/// <summary>
		/// This code and the 0x49 and 0x59 ones below are one-byte values, yet their MessageLength
		/// is 0, unlike other one-byte codes with the same high nibble.
		/// </summary>
		[Description("MPP PRX Proprietary 39")]
		[MessageLength(0)]
		MPP_PRX_39 = 0x39,
		[Description("MPP PRX Proprietary 49")]
		[MessageLength(0)]
		MPP_PRX_49 = 0x49,
		[Description("MPP PRX Proprietary 59")]
		[MessageLength(0)]
		MPP_PRX_59 = 0x59,

		/// <summary>
		/// NONE is 90 (0x5A), not 0. An unset MsgType field is 0, which has no named member here,
		/// so ToString on it gives "0" and Enum.IsDefined returns false.
		/// </summary>
		[Description("NONE")]
		[MessageLength(0)]
		NONE = 90,

		[Description("PP ID")]
		[MessageLength(0)]
		PP_ID= 65281,

		[Description("PP SET")]
		[MessageLength(0)]
		PP_SET = 65290,

		[Description("Charge stop")]
		[MessageLength(0)]
		Charge_stop = 65285,

		/// <summary>
		/// FSK_Error stands apart at 47875 from the run of 48065 to 48070 below. Those six are
		/// consecutive integers even though their descriptions read 01, 02, 04, 08, 10, 20. OR-ing
		/// two of them yields another member, not a combination: 48065 | 48066 gives 48067, which
		/// is FSK_Error_04.
		/// </summary>
		[Description("FSK Error")]
		[MessageLength(0)]
		FSK_Error = 47875,
		
		[Description("FSK Error 01")]
		[MessageLength(0)]
		FSK_Error_01 = 48065,

		[Description("FSK Error 02")]
		[MessageLength(0)]
		FSK_Error_02 = 48066,

		[Description("FSK Error 04")]
		[MessageLength(0)]
		FSK_Error_04 = 48067,

		[Description("FSK Error 08")]
		[MessageLength(0)]
		FSK_Error_08 = 48068,

		[Description("FSK Error 10")]
		[MessageLength(0)]
		FSK_Error_10 = 48069,

		[Description("FSK Error 20")]
		[MessageLength(0)]
		FSK_Error_20 = 48070,
		
		/// <summary>
		/// ACK 43751, NAK 43752, ND 43753, MPP_ACK 43760, APP 43761, ATN 43775 and Re_Ping_time
		/// 43776 share one decimal range, although they are declared in scattered places.
		/// </summary>
		[Description("ACK")]
		[MessageLength(0)]
		ACK = 43751,

		[Description("NAK")]
		[MessageLength(0)]
		NAK = 43752,

		[Description("APP")]
		[MessageLength(0)]
		APP = 43761,

		[Description("ATN")]
		[MessageLength(0)]
		ATN = 43775,

		[Description("RePing Time")]
		[MessageLength(0)]
		Re_Ping_time = 43776,

		/// <summary>
		/// From here to FWInfo, values climb from 4065 to 4139, with gaps at 4073, 4078, 4096, 4111
		/// and 4112. A new member needs an unused number, or it becomes an alias of an existing
		/// one.
		/// </summary>
		[Description("Ping Detected")]
		[MessageLength(0)]
		Ping_Detected = 4065,

		[Description("Shutdown")]
		[MessageLength(0)]
		Shutdown = 4066,

		[Description("GroupCmdTimingPkt")]
		[MessageLength(0)]
		GroupCmdTimingPkt = 4067,

		[Description("Unknown")]
		[MessageLength(0)]
		Unknown = 4068,

		[Description("Assertion Test Sequence")]
		[MessageLength(0)]
		Assertion_Test_Sequence = 4069,

		[Description("Test Execution State")]
		[MessageLength(0)]
		Test_Execution_State = 4070,

		[Description("ScopeTrigger")]
		[MessageLength(0)]
		Scope_Trigger = 4071,

		[Description("Interrupt Message")]
		[MessageLength(0)]
		Interrupt_Message = 4072,

		[Description("Test Status")]
		[MessageLength(0)]
		Test_Status = 4074,

		[Description("Test Execution")]
		[MessageLength(0)]
		Test_Execution = 4075,

		[Description("HW Peripheral Control")]
		[MessageLength(0)]
		HW_Peripheral_Control = 4076,

		[Description("F OperatingFrequency")]
		[MessageLength(0)]
		F_OperatingFrequency = 4077,

		[Description("Amb Temperature")]
		[MessageLength(0)]
		Amb_Temperature = 4079,

		[Description("Amb Fault")]
		[MessageLength(0)]
		Amb_Fault = 4080,

		[Description("Coil Temperature")]
		[MessageLength(0)]
		Coil_Temperature = 4081,

		[Description("Coil Fault")]
		[MessageLength(0)]
		Coil_Fault = 4082,

		[Description("Signal Strength Rectified Voltage")]
		[MessageLength(0)]
		Signal_Strength_Rectified_Voltage = 4083,

		[Description("Signal Strength Value")]
		[MessageLength(0)]
		Signal_Strength_Value = 4084,

		[Description("FOD Test Case Info")]
		[MessageLength(0)]
		FOD_Test_Case_Info = 4085,

		[Description("Authentication status")]
		[MessageLength(0)]
		Authentication_status = 4086,

		[Description("Threshold status")]
		[MessageLength(0)]
		Threshold_status = 4087,

		[Description("Rectified Voltage Current")]
		[MessageLength(0)]
		Rectified_Volt_Current = 4088,

		[Description("Rectified Pwr Received Pwr")]
		[MessageLength(0)]
		Rectified_Pwr_Received_Pwr = 4089,

		[Description("calibration Info")]
		[MessageLength(0)]
		calibration_Info = 4090,

		[Description("Voltage regulation")]
		[MessageLength(0)]
		Voltage_regulation = 4091,

		[Description("Loss Value")]
		[MessageLength(0)]
		Loss_Value = 4092,

		[Description("Adjustment loss")]
		[MessageLength(0)]
		Adjustment_Loss = 4093,

		[Description("CE InRange")]
		[MessageLength(0)]
		CE_InRange = 4094,

		/// <summary>
		/// The Description reads "Load Set Done", so a lookup by description must use that text
		/// rather than the member name.
		/// </summary>
		[Description("Load Set Done")]
		[MessageLength(0)]
		Load_Ramp_End = 4095,

		[Description("MPP FOD")]
		[MessageLength(0)]
		MPP_FOD = 4097,

		[Description("MPP XCEV Ideal")]
		[MessageLength(0)]
		MPP_XCEV_Ideal = 4098,

		[Description("MPP Parity Invert")]
		[MessageLength(0)]
		MPP_Parity_Invert = 4099,

		[Description("MPP Cloak Enter")]
		[MessageLength(0)]
		MPP_Cloak_Enter = 4100,

		[Description("MPP Cloak Exit")]
		[MessageLength(0)]
		MPP_Cloak_Exit = 4101,

		[Description("MPP_Checksum_Invert")]
		[MessageLength(0)]
		MPP_Checksum_Invert = 4102,

		[Description("MPP_FCLK")]
		[MessageLength(0)]
		MPP_FCLK = 4103,

		[Description("Fop_DutyCycle")]
		[MessageLength(0)]
		Fop_DutyCycle = 4104,

		[Description("CoilVoltpkpk")]
		[MessageLength(0)]
		CoilVoltpkpk = 4105,

		[Description("FWLog")]
		[MessageLength(0)]
		FWLog = 4106,

		[Description("DiodeMode_Info")]
		[MessageLength(0)]
		DiodeMode_Info = 4107,

		[Description("Eload_Status")]
		[MessageLength(0)]
		Eload_Status = 4108,

		[Description("MPLA_Loss_Values")]
		[MessageLength(0)]
		MPLA_Loss_Values = 4109,

		[Description("TTV Error")]
		[MessageLength(0)]
		TTV_QDef_Error = 4110,

		/// <summary>
		/// The spaces in this Description are non-breaking (U+00A0), so comparing it with text
		/// typed using ordinary spaces will not match.
		/// </summary>
		[Description("Execution\u00A0count\u00A0no")]
		[MessageLength(0)]
		Execution_count_no = 4113,

		[Description("MPLA AC DC Current")]
		[MessageLength(0)]
		MPLA_AC_DC_Current = 4114,

		[Description("MPLA Losses")]
		[MessageLength(0)]
		MPLA_Losses = 4115,

		[Description("MPLA DC Vltg and Tx power")]
		[MessageLength(0)]
		MPLA_DC_Vltg_And_TX_Power = 4116,

		[Description("MPLA PFO Offset")]
		[MessageLength(0)]
		MPLA_PFO_Offset = 4117,

		[Description("RMS Data")]
		[MessageLength(0)]
		RMS_Data = 4118,

		[Description("MPP XCE Stabilized")]
		[MessageLength(0)]
		MPP_XCE_Stabilized = 4119,

		[Description("Voltage Change")]
		[MessageLength(0)]
		Voltage_Change = 4120,

		[Description("MPP XCE Stabilized Timeout")]
		[MessageLength(0)]
		MPP_XCE_Stabilized_Timeout = 4121,

		[Description("Force Response Change")]
		[MessageLength(0)]
		Force_Response_Change = 4122,

		[Description("TTV Phy Mode Enable")]
		[MessageLength(0)]
		TTV_Phy_Mode_Enable = 4123,

		[Description("TTV Phy Mode Disable")]
		[MessageLength(0)]
		TTV_Phy_Mode_Disable = 4124,

		[Description("Tuning And Clamp Cap Selection")]
		[MessageLength(0)]
		TTV_Tuning_And_Clamp_Config = 4125,

		[Description("FPDI")]
		[MessageLength(0)]
		TTV_FPDI = 4126,

		[Description("PWM")]
		[MessageLength(0)]
		TTV_PWM_Config = 4127,

		[Description("TTV First Set Value")]
		[MessageLength(0)]
		TTV_Qdef_First_Set_Value = 4128,

		[Description("TTV Second Set Value")]
		[MessageLength(0)]
		TTV_QDef_Second_Set_Value = 4129,

		[Description("TTV K-est second set value")]
		[MessageLength(0)]
		TTV_Kest_Second_Set_Value = 4130,

		[Description("TTV K-est second set value")]
		[MessageLength(0)]
		TTV_Kest_First_Set_Value = 4131,

		[Description("TTV Eye Plot Channel Details")]
		[MessageLength(0)]
		TTV_Eye_Plot_Channel_Details = 4132,

		[Description("Throttling Power Stopped")]
		[MessageLength(0)]
		Throttling_Power_Stopped = 4133,

		[Description("Throttling Power Started")]
		[MessageLength(0)]
		Throttling_Power_Started = 4134,

		[Description("CRx Status")]
		[MessageLength(0)]
		CRx_Status = 4135,

		[Description("Modulation Type")]
		[MessageLength(0)]
		Modulation_Type = 4136,

		[Description("FSK cycle depth and polarity")]
		[MessageLength(0)]
		FSKCycle_Depth_And_Polarity = 4137,

		[Description("Parity and checksum inversion")]
		[MessageLength(0)]
		Parity_And_Checksum_Inversion = 4138,

		[Description("FW Info")]
		[MessageLength(0)]
		FWInfo = 4139
	}

	/// <summary>
	/// Implicit values run from 0 to 3, so FSK is what a zero-initialised field holds.
	/// </summary>
	public enum PacketTypeEnum
	{
		FSK,
		ASK,
		BLE,
		NFC
	}

	/// <summary>
	/// Implicit values run from 0 to 8 in declaration order. Reordering members changes the number
	/// that any stored or index-based use sees.
	/// </summary>
	public enum PolingBucketEnum
	{
		MessageBox,
		TestStatus,
		AmbientandCoilTemperatures,
		OptimumCoilValues,
		TestResults,
		CClingPkt,
		AllChannelData,
		AdditionalInfo,
		FirmwareProgressBar

	}

	/// <summary>
	/// Boot is set to 1, which makes Program 2. The zero default has no name.
	/// </summary>
	public enum Program_Mode_Selection
	{
		Boot = 1,
		Program,
	}

	/// <summary>
	/// None comes last with value 2, so an unset field reads as _128KHz, not None.
	/// </summary>
	public enum OperatingFrequency
	{
		_128KHz = 0,
		_360KHz,
		None
	}

	/// <summary>
	/// Implicit values run from 0 to 4, so HEX is the default.
	/// </summary>
	public enum NumberFormat
	{
		HEX,
		Decimal,
		Binary,
		Octal,
		ASCII
	}

	/// <summary>
	/// Unknown is 10, the last value. A zero-initialised field reads as Selection_Phase rather than
	/// Unknown.
	/// </summary>
	public enum Phase_Type
	{
		Selection_Phase,
		Ping_Phase,
		Identification_And_Configuration_Phase,
		Power_transfer_Phase,
		Negotiation_phase,
		Calibration_Phase,
		Renegotiation_phase,
		Detach,
		MPP_Power_transfer_phase,
		Cloak_Phase,
		Unknown,
	}

	/// <summary>
	/// Implicit values run from 0 to 3 in declaration order, so Bpp is the default.
	/// </summary>
	public enum PAdjEnums
	{
		Bpp,
		EppLightLoad,
		EppFullLoad,
		Epp
	}

	/// <summary>
	/// Channels are numbered 1 to 5 explicitly, so a 1-based channel number casts straight to a
	/// member and 0 names no channel.
	/// </summary>
	public enum ProbingChannels
	{
		CoilVolatgePlus = 1,		
		CoilVolatgeMinus = 2,
		CoilCurrent = 3,
		RectifiedVoltage = 4,
		RectifiedCurrent = 5
	}

	/// <summary>
	/// None is explicitly 0, so the zero default means no polarity. Positive is 1 and Negative is
	/// 2.
	/// </summary>
	public enum POLARITY
	{
		None = 0,
		Positive,
		Negative
	}

	/// <summary>
	/// Only 1 and 2 are named, so the zero default matches neither level.
	/// </summary>
	public enum PhaseShiftLevel
	{
		Increment = 1,
		Decrement = 2
	}

	/// <summary>
	/// Received is 0 and is therefore the default for an unset field.
	/// </summary>
	public enum OriginOfPacketEnum
	{
		Received,
		Sent
	}
}
