/*
 * Derives water-quality parameters from one another through a table indexed by ParaType value.
 * Each slot holds an equation, a cached value, a computed flag and a display format. Callers store
 * measured values with SetParam, then read any parameter with GetParam, which runs the slot's
 * equation once and caches the result. Equations call GetParam and IsParam themselves, so values
 * are built on demand through chains such as TempF from TempC, and most unit families meet in one
 * central unit (TempC, CondmS, ResKohm, FlowM3S, VolumeM3, BaroPsi). ResetCache clears the
 * computed flags before the next set of measurements, and GetFormattedParam renders a value with
 * the two-character format given in Init.
 */
using System;

namespace EcoWatch_Lite
{
    public class ParameterEquations
    {
        public delegate float Delegate_ParameterEquation();
        /// <summary>
        /// One table slot. The cache is valid once calced is set, either by SetParam or by running
        /// eq. The floating, digits and format fields come from the two-character format code, and
        /// formatSet marks that they were filled in.
        /// </summary>
        private struct PList
        {
            public Delegate_ParameterEquation eq;
            public float cache;
            public bool calced;
            public bool floating;
            public int digits;
            public string format;
            public bool formatSet;
        };

        /// <summary>
        /// Meters are feet times this value; the reverse conversion divides by it.
        /// </summary>
        const float FeetToMeters = 0.3048f;

        /// <summary>
        /// Factors from cubic meters per second. EqFlowM3S divides by the same constants to convert
        /// back. The minute, hour and day factors are the per-second factor times 60, 3600 and
        /// 86400, so M3SToF3M is about 2118.88.
        /// </summary>
        const float M3SToF3S = 35.314667f;
        const float M3SToF3M = 60f * M3SToF3S;
        const float M3SToF3H = 60f * 60f * M3SToF3S;
        const float M3SToF3D = 60f * 60f * 24f * M3SToF3S;
        const float M3SToGPS = 264.2f;
        const float M3SToGPM = 15850f;
        const float M3SToGPH = 951000f;
        const float M3SToMGD = 22.82f;
        const float M3SToM3M = 60f;
        const float M3SToM3H = 60f * 60f;
        const float M3SToM3D = 60f * 60f * 24f;
        const float M3SToLPS = 1000f;
        const float M3SToAFD = 70.04562f;

        /// <summary>
        /// Factors from cubic meters to other volume units: multiplied out of VolumeM3 and divided
        /// back into it.
        /// </summary>
        const float M3ToF3 = 35.314667f;
        const float M3ToGal = 264.2f;
        const float M3ToMGal = 0.0002642f;
        const float M3ToL = 1000;
        const float M3ToAF = 0.0008107132f;

        /// <summary>
        /// Factors from psi to other pressure units; BaroPsi is the unit the other barometric
        /// values are derived from.
        /// </summary>
        const float PsiTommHg = 51.71475f;
        const float PsiToinHg = 2.036017f;
        const float PsiTomBar = 68.94733f;
        const float PsiToAtm = 0.06804573f;
        const float PsiToKPa = 6.894733f;

        /// <summary>
        /// Indexed by (int)ParaType. Slots for enum values that were never registered have a null
        /// eq.
        /// </summary>
        PList[] plist;
        public ParameterEquations()
        {
            Init();
        }
        /// <summary>
        /// Clears every computed flag but keeps the cached numbers. Values set or derived for the
        /// previous sample stop counting for IsParam and are recomputed on the next GetParam.
        /// </summary>
        public void ResetCache()
        {
            for(int i = 0; i < plist.Length; i++)
            {
                plist[i].calced = false;
            }
        }
        /// <summary>
        /// True once the parameter has a value for the current sample, either set by SetParam or
        /// already computed by GetParam; an index past the table gives false. The fallback chains
        /// in the equations rely on this, so a value computed earlier counts as present.
        /// </summary>
        public bool IsParam(int param)
        {
            if (plist.Length < param + 1)
            {
                return false;
            }
            return plist[param].calced;
        }
        public bool IsParam(ParaType param)
        {
            return IsParam((int)param);
        }
        /// <summary>
        /// True if any of the listed parameters has a value.
        /// </summary>
        public bool IsParam(ParaType[] param)
        {
            for (int i = 0; i < param.Length; i++)
            {
                if (IsParam(param[i]))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Grows the table when param is past its end; new slots have no equation and no format.
        /// </summary>
        public void SetParam(int param, float val)
        {
            if (plist.Length < param + 1)
            {
                Array.Resize(ref plist, param + 1);
            }
            plist[param].cache = val;
            plist[param].calced = true;
        }
        /// <summary>
        /// Returns 0 without caching for an index past the table or a slot with no equation;
        /// otherwise the equation runs only the first time after a reset. The flag is set only
        /// after the equation returns, so an equation that reaches back to this same parameter sees
        /// it as absent. With nothing set, GetParam(TempF) runs EqTempF, which asks for TempC;
        /// EqTempC's IsParam(TempF) check then fails, giving 25 and so TempF 77.
        /// </summary>
        public float GetParam(int param)
        {
            if (plist.Length < param + 1)
            {
                return 0;
            }
            if (!plist[param].calced)
            {
                if (plist[param].eq == null)
                {
                    return 0;
                }
                plist[param].cache = plist[param].eq();
                plist[param].calced = true;
            }
            return plist[param].cache;
        }
        public float GetParam(ParaType param)
        {
            return GetParam((int)param);
        }
        /// <summary>
        /// Formats with the slot's fixed-point pattern. For floating formats the text is then cut
        /// to digits + 1 characters when the decimal separator lies inside that span. With "06"
        /// (F5), 12.3456789 becomes "12.34568", 8 characters, which is cut to "12.3456". A
        /// separator at index 7 or later leaves the text whole.
        /// </summary>
        public string GetFormattedParam(int param)
        {
            if (plist.Length < param + 1)
            {
                return "";
            }
            // Slots added by SetParam have no format yet, so they get "06" here.
            if (!plist[param].formatSet)
            {
                EnterFormat(param, "06");   // default
            }
            string st = GetParam(param).ToString(plist[param].format);
            if (plist[param].floating)
            {
                // A comma is checked as well, since ToString uses the current culture's decimal
                // separator.
                int eq = st.IndexOf('.');
                if (eq == -1)
                {
                    eq = st.IndexOf(',');
                }
                if (eq > 0)
                {
                    int len = plist[param].digits + 1;
                    if (st.Length > len && eq < len)
                    {
                        return st.Substring(0, len);
                    }
                }
            }            
            return st;
        }
        public string GetFormattedParam(ParaType param)
        {
            return GetFormattedParam((int)param);
        }

        /// <summary>
        /// Evaluates a polynomial by Horner's rule, with coefficients from the highest power down;
        /// {0.0191, 0.5225} at 25 gives 0.0191·25 + 0.5225 = 1.0.
        /// </summary>
        private float Poly(float val, float[] coef)
        {
            float sum = 0;
            for(int i = 0; i < coef.Length; i++)
            {
                sum = sum * val + coef[i];
            }
            return sum;
        }
        /// <summary>
        /// Grows the table so the enum value fits, so the order of the calls in Init does not
        /// matter.
        /// </summary>
        private void EnterP(ParaType param, Delegate_ParameterEquation eq, string format)
        {
            if (plist.Length < (int)param + 1)
            {
                Array.Resize(ref plist, (int)param + 1);
            }
            plist[(int)param].eq = eq;
            EnterFormat((int)param, format);
        }
        /// <summary>
        /// The first character only sets floating when it is '0', and the second is the digit
        /// count, read through MiscLib.Misc.intVal. Floating formats get one fewer decimal place
        /// because GetFormattedParam trims them afterwards. "04" gives F3, "32" gives F2, "51"
        /// gives F1 and "60" gives F0. Any code not exactly two characters long throws.
        /// </summary>
        private void EnterFormat(int param, string format)
        {
            if (format.Length != 2)
            {
                throw new ArgumentException(string.Format("Bad format in ParameterEquations.EnterP " +
                    "param={0} format='{1}'", param, format));
            }
            plist[param].floating = format.StartsWith("0");
            plist[param].digits = MiscLib.Misc.intVal(format.Substring(1,1));
            plist[param].format = "F"+(plist[param].digits+(plist[param].floating? -1: 0)).ToString();
            plist[param].formatSet = true;
        }
        /// <summary>
        /// Rebuilds the table from empty, dropping every set value along with the cache. The table
        /// ends as long as the largest registered ParaType value plus one, and values not listed
        /// here have no equation and read 0.
        /// </summary>
        public void Init()
        {
            plist = new PList[0];

            EnterP(ParaType.TempC, EqTempC, "22");
            EnterP(ParaType.TempF, EqTempF, "32");
            EnterP(ParaType.TempK, EqTempK, "32");
            EnterP(ParaType.CondmS, EqCondmS, "04");
            EnterP(ParaType.ConduS, EqConduS, "60");
            EnterP(ParaType.SpCondmS, EqSpCondmS, "04");
            EnterP(ParaType.SpConduS, EqSpConduS, "60");
            EnterP(ParaType.ResMohm, EqResMohm, "04");
            EnterP(ParaType.ResKohm, EqResKohm, "04");
            EnterP(ParaType.Resohm, EqResohm, "06");
            EnterP(ParaType.TDSgl, EqTDSgl, "04");
            EnterP(ParaType.TDSkgl, EqTDSkgl, "05");
            EnterP(ParaType.Sal, EqSal, "32");
            EnterP(ParaType.DOsat, EqDOsat, "31");
            EnterP(ParaType.DOLsat, EqDOLsat, "31");
            EnterP(ParaType.DOmgL, EqDOmgL, "32");
            EnterP(ParaType.DOChrg, EqDOChrg, "31");
            EnterP(ParaType.FreeCl2, EqFreeCl2, "22");
            EnterP(ParaType.Cl2Chrg, EqCl2Chrg, "31");
            EnterP(ParaType.PresA, EqPresA, "33");
            EnterP(ParaType.PresG, EqPresG, "33");
            EnterP(ParaType.PresR, EqPresR, "33");
            EnterP(ParaType.DepthFeet, EqFeet, "33");
            EnterP(ParaType.DepthMeters, EqMeters, "33");
            EnterP(ParaType.FlowF3S, EqFlowF3S, "05");
            EnterP(ParaType.FlowGPM, EqFlowGPM, "05");
            EnterP(ParaType.FlowMGD, EqFlowMGD, "05");
            EnterP(ParaType.FlowM3S, EqFlowM3S, "05");
            EnterP(ParaType.FlowLPS, EqFlowLPS, "05");
            EnterP(ParaType.FlowGPS, EqFlowGPS, "05");
            EnterP(ParaType.FlowGPH, EqFlowGPH, "05");
            EnterP(ParaType.FlowF3M, EqFlowF3M, "05");
            EnterP(ParaType.FlowF3H, EqFlowF3H, "05");
            EnterP(ParaType.FlowF3D, EqFlowF3D, "05");
            EnterP(ParaType.FlowM3M, EqFlowM3M, "05");
            EnterP(ParaType.FlowM3H, EqFlowM3H, "05");
            EnterP(ParaType.FlowM3D, EqFlowM3D, "05");
            EnterP(ParaType.FlowAFD, EqFlowAFD, "05");
            EnterP(ParaType.VolumeF3, EqVolumeF3, "05");
            EnterP(ParaType.VolumeGal, EqVolumeGal, "05");
            EnterP(ParaType.VolumeM3, EqVolumeM3, "05");
            EnterP(ParaType.VolumeL, EqVolumeL, "05");
            EnterP(ParaType.VolumeMGal, EqVolumeMGal, "05");
            EnterP(ParaType.VolumeAF, EqVolumeAF, "05");
            EnterP(ParaType.pH, EqpH, "22");
            EnterP(ParaType.pHmv, EqpHmv, "51");
            EnterP(ParaType.Orp, EqOrp, "51");
            EnterP(ParaType.NH4, EqNH4, "04");
            EnterP(ParaType.NH4mv, EqNH4mv, "51");
            EnterP(ParaType.NH3, EqNH3, "04");
            EnterP(ParaType.NO3, EqNO3, "04");
            EnterP(ParaType.NO3mv, EqNO3mv, "51");
            EnterP(ParaType.Cl, EqCl, "04");
            EnterP(ParaType.Clmv, EqClmv, "51");
            EnterP(ParaType.PAR1, EqPAR1, "41");
            EnterP(ParaType.PAR2, EqPAR2, "41");
            EnterP(ParaType.Turb6026, EqTurb6026, "41");
            EnterP(ParaType.Turb6136, EqTurb6136, "41");
            EnterP(ParaType.Chl, EqChl, "32");
            EnterP(ParaType.Chl_RFU, EqChl_RFU, "32");
            EnterP(ParaType.Rhod, EqRhod, "41");
            EnterP(ParaType.LDOsat, EqLDOsat, "31");
            EnterP(ParaType.LDOmgL, EqLDOmgL, "32");
            EnterP(ParaType.LDOLsat, EqLDOLsat, "31");
            EnterP(ParaType.PC, EqPC, "60");
            EnterP(ParaType.PC_RFU, EqPC_RFU, "31");
            EnterP(ParaType.PE, EqPE, "60");
            EnterP(ParaType.PE_RFU, EqPE_RFU, "31");
            EnterP(ParaType.OptAux1, EqOptAux1, "06");
            EnterP(ParaType.OptAux1mv, EqOptAux1mv, "41");
            EnterP(ParaType.OptAux2, EqOptAux2, "06");
            EnterP(ParaType.OptAux2mv, EqOptAux2mv, "41");
            EnterP(ParaType.BarommHg, EqBarommHg, "31");
            EnterP(ParaType.BaroinHg, EqBaroinHg, "22");
            EnterP(ParaType.BaromBar, EqBaromBar, "40");
            EnterP(ParaType.BaroPsi, EqBaroPsi, "22");
            EnterP(ParaType.BaroAtm, EqBaroAtm, "13");
            EnterP(ParaType.BaroKPa, EqBaroKPa, "31");
            EnterP(ParaType.Latitude, EqLatitude, "34");
            EnterP(ParaType.Longitude, EqLongitude, "34");
            EnterP(ParaType.SiteNum, EqSiteNum, "60");
            EnterP(ParaType.Batt, EqBatt, "21");
        }
        /// <summary>
        /// Converts from TempF or TempK if either has a value, else uses 25, so every equation that
        /// reads TempC gets a number.
        /// </summary>
        private float EqTempC()
        {
            if (IsParam(ParaType.TempF))
            {
                return (GetParam(ParaType.TempF) - 32.0f) / 1.8f;
            }
            if (IsParam(ParaType.TempK))
            {
                return GetParam(ParaType.TempK) - 273.15f;
            }
            return 25f;
        }
        private float EqTempF()
        {
            return GetParam(ParaType.TempC) * 1.8f + 32f;
        }
  
        private float EqTempK()
        {
            return GetParam(ParaType.TempC) + 273.15f;
        }
    
        /// <summary>
        /// With no ConduS value this gives 0; ConduS is in turn derived from CondmS, so with
        /// neither set both read 0.
        /// </summary>
        private float EqCondmS()
        {
            if (IsParam(ParaType.ConduS))
            {
                return GetParam(ParaType.ConduS) / 1000;
            }
            return 0f;
        }

        private float EqConduS()
        {
            return GetParam(ParaType.CondmS) * 1000;
        }

        /// <summary>
        /// Refers conductivity to 25 °C with the divisor 0.0191·T + 0.5225, which is 1.0 at 25 °C.
        /// So 2 mS at 25 °C stays 2, while at 20 °C the divisor is 0.9045 and the result is about
        /// 2.211. With no temperature value it returns 0 instead of using the 25 °C fallback.
        /// </summary>
        private float EqSpCondmS()
        {
            if (IsParam(ParaType.SpConduS))
            {
                return GetParam(ParaType.SpConduS) / 1000;
            }
            if (!IsTemp())
            {
                return 0;
            }
            return GetParam(ParaType.CondmS) / Poly(GetParam(ParaType.TempC), new float[] { 0.0191f, 0.5225f });
        }

        private float EqSpConduS()
        {
            return GetParam(ParaType.SpCondmS) * 1000f;
        }

        private float EqResMohm()
        {
            return GetParam(ParaType.ResKohm) / 1000;
        }

        private float EqResohm()
        {
            return GetParam(ParaType.ResKohm) * 1000;
        }

        /// <summary>
        /// Prefers a set ohm or megohm value, then takes the reciprocal of CondmS, so 2 gives 0.5.
        /// A conductivity of 0 returns 0 instead of dividing.
        /// </summary>
        private float EqResKohm()
        {
            if (IsParam(ParaType.Resohm))
            {
                return GetParam(ParaType.Resohm) / 1000;
            }
            if (IsParam(ParaType.ResMohm))
            {
                return GetParam(ParaType.ResMohm) * 1000;
            }
            float CondmS = GetParam(ParaType.CondmS);
            if (CondmS != 0f)
            {
                return 1f / CondmS;
            }
            return 0f;
        }

        /// <summary>
        /// Uses a kg/L value when present, else 0.65 times specific conductance, so SpCondmS 1.0
        /// gives 0.65.
        /// </summary>
        private float EqTDSgl()
        {
            if (IsParam(ParaType.TDSkgl))
            {
                return GetParam(ParaType.TDSkgl) * 1000f;
            }
            return GetParam(ParaType.SpCondmS) * 0.65f;
        }

        private float EqTDSkgl()
        {
            return GetParam(ParaType.TDSgl) / 1000f;
        }

        private bool IsTemp()
        {
            return IsParam(new ParaType[] {ParaType.TempC, ParaType.TempF, ParaType.TempK});
        }

        private bool IsCond()
        {
            return IsParam(new ParaType[] { ParaType.CondmS, ParaType.ConduS});
        }

        /// <summary>
        /// Needs both a temperature and a conductivity value, else gives 0. Pressure comes from
        /// PresR, whose equation returns 0 unless a value was set.
        /// </summary>
        private float EqSal()
        {
            if (!IsTemp() || !IsCond())
            {
                return 0f;
            }
            float temp = GetParam(ParaType.TempC);  // temp in C
            float cond = GetParam(ParaType.CondmS); // Cond in mS/cm
            float pres = GetParam(ParaType.PresR);  // Pres in Relative form
            return Salinity(cond, temp, pres);
        }

        /// <summary>
        /// Divides Cond by 42.914 to get a ratio R and corrects it for temperature and pressure
        /// into RT. Worked case at 15 °C and pressure 0: sal_rt35 is about 1.0 and sal_cp is 0, so
        /// RT equals R. Cond 42.914 then gives R = 1, the temperature term vanishes, and the second
        /// polynomial in sal() sums its coefficients to 35.0.
        /// </summary>
        private float Salinity(float Cond, float temp, float pres)
        {
            float R = Cond / 42.914f;
            float RT = R / (sal_rt35(temp) * (1f + sal_cp(pres) / (sal_bt(temp) + sal_at(temp) * R)));
            // Math.Abs keeps the square root defined should RT come out negative.
            float RT_sqroot = (float)Math.Sqrt(Math.Abs(RT));
            float sal15 = sal(RT_sqroot, (temp - 15));
            float cCond_t = (temp - 15) / ((temp - 15) * .0162f + 1f);
            // Below 5 a correction built from RT and the temperature factor is subtracted; at 5
            // and above the result is returned as is.
            if (sal15 < 5)
            {
                float sal_lowtemp = (0.0080f / (160000f * RT * RT + 600f * RT + 1f))
                    + (0.0005f * cCond_t / ((1000f * RT + 10f) * RT_sqroot + 100f * RT + 1f));
                return sal15 - sal_lowtemp;
            }
            else
            {
                return sal15;
            }
        }
        /// <summary>
        /// Temperature factor, about 1.0 at 15 °C.
        /// </summary>
        private float sal_rt35(float temp)
        {
            return Poly(temp, new float[] { 0.0000000010031f, -0.00000069698f, 0.0001104259f, 0.0200564f, 0.6766097f });
        }

        /// <summary>
        /// Its constant term is zero, so pressure 0 adds no correction.
        /// </summary>
        private float sal_cp(float pres)
        {
            return Poly(pres, new float[] { 0.000000000000003989f, -0.000000000637f, 0.0000207f, 0f });
        }
        
        private float sal_bt(float temp)
        {
            return Poly(temp, new float[] { 0.0004464f, 0.03426f, 1f });
        }
        
        private float sal_at(float temp)
        {
            return -0.003107f * temp + 0.4215f;
        }
        /// <summary>
        /// xr is the square root of RT and xt is temperature minus 15. The first polynomial is
        /// weighted by xt/(1 + 0.0162·xt), so it drops out at 15 °C.
        /// </summary>
        private float sal(float xr, float xt)
        {
            return (xt / (xt * 0.0162f + 1)) 
                * Poly(xr, new float[] { -0.0144f, 0.0636f, -0.0375f, -0.0066f, -0.0056f, 0.0005f })
                + Poly(xr, new float[] { 2.7081f, -7.0261f, 14.0941f, 25.3851f, -0.1692f, 0.0080f });
        }

        /// <summary>
        /// Returns 0, so this reads 0 unless supplied with SetParam; the same holds for every
        /// equation here that only returns a constant.
        /// </summary>
        private float EqDOsat()
        {
            return 0;
        }

        private float EqDOLsat()
        {
            return 0;
        }

        /// <summary>
        /// Multiplies the saturation value by the solubility per percent from DOmgL_per_sat.
        /// </summary>
        private float EqDOmgL()
        {
            return GetParam(ParaType.DOsat) * DOmgL_per_sat();
        }
        /// <summary>
        /// Oxygen solubility as exp(A − Sal·B), where A and B are polynomials in 1/TempK, scaled by
        /// 0.01 so that it multiplies a saturation given in percent. Both inputs go through
        /// GetParam. With no conductivity Sal is 0, and with no temperature TempK comes from the 25
        /// °C fallback as 298.15.
        /// </summary>
        private float DOmgL_per_sat()
        {
            float Sal = GetParam(ParaType.Sal);
            float ReciprocalT = 1.0f / GetParam(ParaType.TempK);
            float A = Poly(ReciprocalT, new float[] { -862195000000f, 12438000000f, -66423080f, 157570.1f, -139.344f });
            float B = Poly(ReciprocalT, new float[] { 2140.7f, -10.754f, 0.017674f });
            return 0.01f * (float)Math.Exp(A - Sal * B);
        }

        private float EqDOChrg()
        {
            return 0;
        }

        private float EqFreeCl2()
        {
            return 0;
        }

        private float EqCl2Chrg()
        {
            return 0;
        }

        private float EqPresA()
        {
            return 0;
        }

        private float EqPresG()
        {
            return 0;
        }

        private float EqPresR()
        {
            return 0;
        }

        /// <summary>
        /// Each of the depth pair converts only from the other when that one has a value, else
        /// returns 0, so the two never call each other in a loop.
        /// </summary>
        private float EqFeet()
        {
            if (IsParam(ParaType.DepthMeters))
            {
                return GetParam(ParaType.DepthMeters) / FeetToMeters;
            }
            return 0;
        }

        private float EqMeters()
        {
            if (IsParam(ParaType.DepthFeet))
            {
                return GetParam(ParaType.DepthFeet) * FeetToMeters;
            }
            return 0;
        }

        /// <summary>
        /// Every flow unit is derived from FlowM3S; 1 m³/s gives 35.314667 ft³/s and 15850 gal/min.
        /// </summary>
        private float EqFlowF3S()
        {
            return GetParam(ParaType.FlowM3S) * M3SToF3S;
        }

        private float EqFlowF3M()
        {
            return GetParam(ParaType.FlowM3S) * M3SToF3M;
        }

        private float EqFlowF3H()
        {
            return GetParam(ParaType.FlowM3S) * M3SToF3H;
        }

        private float EqFlowF3D()
        {
            return GetParam(ParaType.FlowM3S) * M3SToF3D;
        }

        private float EqFlowGPS()
        {
            return GetParam(ParaType.FlowM3S) * M3SToGPS;
        }

        private float EqFlowGPM()
        {
            return GetParam(ParaType.FlowM3S) * M3SToGPM;
        }

        private float EqFlowGPH()
        {
            return GetParam(ParaType.FlowM3S) * M3SToGPH;
        }

        private float EqFlowMGD()
        {
            return GetParam(ParaType.FlowM3S) * M3SToMGD;
        }

        /// <summary>
        /// Converts from the first unit in this fixed order that has a value, so when several are
        /// set the earlier one wins; FlowGPM 15850 with nothing earlier set gives 1.0.
        /// </summary>
        private float EqFlowM3S()
        {
            if(IsParam(ParaType.FlowF3S))
            {
                return GetParam(ParaType.FlowF3S) / M3SToF3S;
            }
            if(IsParam(ParaType.FlowF3M))
            {
                return GetParam(ParaType.FlowF3M) / M3SToF3M;
            }
            if(IsParam(ParaType.FlowF3H))
            {
                return GetParam(ParaType.FlowF3H) / M3SToF3H;
            }
            if(IsParam(ParaType.FlowF3D))
            {
                return GetParam(ParaType.FlowF3D) / M3SToF3D;
            }
            if(IsParam(ParaType.FlowGPS))
            {
                return GetParam(ParaType.FlowGPS) / M3SToGPS;
            }
            if(IsParam(ParaType.FlowGPM))
            {
                return GetParam(ParaType.FlowGPM) / M3SToGPM; 
            }
            if(IsParam(ParaType.FlowGPH))
            {
                return GetParam(ParaType.FlowGPH) / M3SToGPH;
            }
            if(IsParam(ParaType.FlowMGD))
            {
                return GetParam(ParaType.FlowMGD) / M3SToMGD;
            }
            if(IsParam(ParaType.FlowM3M))
            {
                return GetParam(ParaType.FlowM3M) / M3SToM3M;
            }
            if(IsParam(ParaType.FlowM3H))
            {
                return GetParam(ParaType.FlowM3H) / M3SToM3H;
            }
            if(IsParam(ParaType.FlowM3D))
            {
                return GetParam(ParaType.FlowM3D) / M3SToM3D;
            }
            if(IsParam(ParaType.FlowLPS))
            {
                return GetParam(ParaType.FlowLPS) / M3SToLPS;
            }
            if(IsParam(ParaType.FlowAFD))
            {
                return GetParam(ParaType.FlowAFD) / M3SToAFD;
            }
            return 0;
        }

        private float EqFlowM3M()
        {
            return GetParam(ParaType.FlowM3S) * M3SToM3M;
        }

        private float EqFlowM3H()
        {
            return GetParam(ParaType.FlowM3S) * M3SToM3H;
        }

        private float EqFlowM3D()
        {
            return GetParam(ParaType.FlowM3S) * M3SToM3D;
        }

        private float EqFlowLPS()
        {
            return GetParam(ParaType.FlowM3S) * M3SToLPS;
        }

        private float EqFlowAFD()
        {
            return GetParam(ParaType.FlowM3S) * M3SToAFD;
        }

        /// <summary>
        /// Volume units are multiplied out of VolumeM3, the same way flows come from FlowM3S.
        /// </summary>
        private float EqVolumeF3()
        {
            return GetParam(ParaType.VolumeM3) * M3ToF3;
        }

        private float EqVolumeGal()
        {
            return GetParam(ParaType.VolumeM3) * M3ToGal;
        }

        private float EqVolumeMGal()
        {
            return GetParam(ParaType.VolumeM3) * M3ToMGal;
        }

        /// <summary>
        /// Takes the first volume unit in this order that has a value, else 0.
        /// </summary>
        private float EqVolumeM3()
        {
            if (IsParam(ParaType.VolumeF3))
            {
                return GetParam(ParaType.VolumeF3) / M3ToF3;
            }
            if (IsParam(ParaType.VolumeGal))
            {
                return GetParam(ParaType.VolumeGal) / M3ToGal;
            }
            if (IsParam(ParaType.VolumeMGal))
            {
                return GetParam(ParaType.VolumeMGal) / M3ToMGal;
            }
            if (IsParam(ParaType.VolumeL))
            {
                return GetParam(ParaType.VolumeL) / M3ToL;
            }
            if (IsParam(ParaType.VolumeAF))
            {
                return GetParam(ParaType.VolumeAF) / M3ToAF;
            }

            return 0;
        }

        private float EqVolumeL()
        {
            return GetParam(ParaType.VolumeM3) * M3ToL;
        }

        private float EqVolumeAF()
        {
            return GetParam(ParaType.VolumeM3) * M3ToAF;
        }

        /// <summary>
        /// pH reads 7 unless set, and EqNH3 uses that value.
        /// </summary>
        private float EqpH()
        {
            return 7;
        }

        private float EqpHmv()
        {
            return 0;
        }

        private float EqOrp()
        {
            return 0;
        }

        private float EqNH4()
        {
            return 0;
        }

        private float EqNH4mv()
        {
            return 0;
        }

        /// <summary>
        /// pKa = 0.0022·Sal + 0.0963 + 2726.3/TempK, and the result is NH4·10^(pH − pKa). With the
        /// 25 °C fallback (298.15 K), Sal 0 and pH 7, pKa is about 9.240 and the factor about
        /// 0.00575.
        /// </summary>
        private float EqNH3()
        {
            float TransKelvin = GetParam(ParaType.TempK);
            float Sal = GetParam(ParaType.Sal);
            float pKa = 0.0022f * Sal + 0.0963f + (2726.3f / TransKelvin);
            return GetParam(ParaType.NH4) * (float)Math.Pow(10, GetParam(ParaType.pH) - pKa);
        }

        private float EqNO3()
        {
            return 0;
        }

        private float EqNO3mv()
        {
            return 0;
        }

        private float EqCl()
        {
            return 0;
        }

        private float EqClmv()
        {
            return 0;
        }

        private float EqPAR1()
        {
            return 0;
        }

        private float EqPAR2()
        {
            return 0;
        }

        private float EqTurb6026()
        {
            return 0;
        }

        private float EqTurb6136()
        {
            return 0;
        }

        private float EqChl()
        {
            return 0;
        }

        private float EqChl_RFU()
        {
            return 0;
        }

        private float EqRhod()
        {
            return 0;
        }

        private float EqLDOsat()
        {
            return 0;
        }

        /// <summary>
        /// Same conversion as EqDOmgL, applied to LDOsat.
        /// </summary>
        private float EqLDOmgL()
        {
            return GetParam(ParaType.LDOsat) * DOmgL_per_sat();
        }

        private float EqLDOLsat()
        {
            return 0;
        }

        private float EqPC()
        {
            return 0;
        }

        private float EqPC_RFU()
        {
            return 0;
        }

        private float EqPE()
        {
            return 0;
        }

        private float EqPE_RFU()
        {
            return 0;
        }

        private float EqOptAux1()
        {
            return 0;
        }

        private float EqOptAux1mv()
        {
            return 0;
        }

        private float EqOptAux2()
        {
            return 0;
        }

        private float EqOptAux2mv()
        {
            return 0;
        }

        private float EqBatt()
        {
            return 0;
        }

        /// <summary>
        /// Every barometric unit other than psi is derived from BaroPsi.
        /// </summary>
        private float EqBarommHg()
        {
            return GetParam(ParaType.BaroPsi) * PsiTommHg;
        }

        private float EqBaroinHg()
        {
            return GetParam(ParaType.BaroPsi) * PsiToinHg;    
        }
        private float EqBaromBar()
        {
            return GetParam(ParaType.BaroPsi) * PsiTomBar;
        }
        private float EqBaroAtm()
        {
            return GetParam(ParaType.BaroPsi) * PsiToAtm;
        }
        private float EqBaroKPa()
        {
            return GetParam(ParaType.BaroPsi) * PsiToKPa;
        }
        /// <summary>
        /// Takes the first barometric unit in this order that has a value, else 0; BaromBar 1013.25
        /// with nothing earlier set gives about 14.696.
        /// </summary>
        private float EqBaroPsi()
        {
            if (IsParam(ParaType.BarommHg))
            {
                return GetParam(ParaType.BarommHg) / PsiTommHg;
            }
            if (IsParam(ParaType.BaroinHg))
            {
                return GetParam(ParaType.BaroinHg) / PsiToinHg;
            }
            if (IsParam(ParaType.BaromBar))
            {
                return GetParam(ParaType.BaromBar) / PsiTomBar;
            }
            if (IsParam(ParaType.BaroAtm))
            {
                return GetParam(ParaType.BaroAtm) / PsiToAtm;
            }
            if (IsParam(ParaType.BaroKPa))
            {
                return GetParam(ParaType.BaroKPa) / PsiToKPa;
            }
            return 0;
        }

        private float EqLatitude()
        {
            return 0;
        }

        private float EqLongitude()
        {
            return 0;
        }

        private float EqSiteNum()
        {
            return 0;
        }
    }
}
