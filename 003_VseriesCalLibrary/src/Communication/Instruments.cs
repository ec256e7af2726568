/*
 * Lists VISA instruments and asks one for its identification string through a BRIVATRAVisaIO
 * object kept between calls. GetEquipmentInfos creates that object and a fresh list, then has
 * GetAllVISAInstruments fill the list. It must run before GetVisaName; otherwise the object is
 * null and GetVisaName returns an empty string from its catch.
 */
using System;
using System.Collections.Generic;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.Communication
{
    public class Instruments
    {
        BRIVATRAVisaIO _BRIVATRAVisaIO;
        List<TestEquipmentInfo> _Equipments;

        public Instruments()
        {
        }

        public List<TestEquipmentInfo> GetEquipmentInfos()
        {
            this._BRIVATRAVisaIO = new BRIVATRAVisaIO();
            this._Equipments = new List<TestEquipmentInfo>();
            this._BRIVATRAVisaIO.GetAllVISAInstruments(ref this._Equipments);
            return this._Equipments;
        }

        public string GetVisaName(string resource)
        {
            string visaName = "";

            try
            {
                // A return of 0 is treated as an open session; any other value leaves visaName
                // empty.
                if (this._BRIVATRAVisaIO.Open(resource, AccessMode.NO_LOCK, 10000) == 0)
                {
                    this._BRIVATRAVisaIO.WriteString("*idn?\n");
                    visaName = this._BRIVATRAVisaIO.ReadString();
                }
            }
            catch (Exception e1)
            {
                HelperModule.Debug("Instruments -> GetVisaName() ", e1);
            }

            return visaName;
        }
    }
}
