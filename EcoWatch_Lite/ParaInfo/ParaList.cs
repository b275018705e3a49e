/*
 * ParaList keeps a catalog of measurement parameters in Items, with two companion arrays:
 * defaultIsSelected, which runs parallel to Items, and paraIndex, which maps a type code to that
 * type's position in Items. The constructor puts a placeholder entry at position 0.
 * InitializeParameterList then appends the full catalog through EnterPara and finishes by calling
 * CleanNumInGroupAndParaIndex to fill in group counts. ParaIndex returns 0 both for position 0 and
 * for "not found", which is why callers such as EnterPara and Enable treat 0 as "absent". Enable
 * marks entries available by exclusive group and spreads to other groups that share a BaseType.
 */
using System;
using System.Collections.Generic; // for stack
using System.IO; // for File
using System.Windows.Forms; // for MessageBox


namespace EcoWatch_Lite.ParaInfo
{
    // What to save about each parameter. Does not include information that can be
    // recovered from information in EcoWatch.ini or fixed in the code.
    [Serializable()]
    public class ParaList
    {
        // ======================== Members ===========================
        public Parameter[] Items;
        /// <summary>
        /// Maps a type code to its position in Items and is sized to the largest type code entered
        /// plus one. Codes that were never entered hold 0, the same value that points at the
        /// placeholder entry.
        /// </summary>
        private int[] paraIndex;
        /// <summary>
        /// Runs parallel to Items, so position i in both arrays describes the same parameter. It is
        /// written only by EnterPara and is not rebuilt by CleanNumInGroupAndParaIndex.
        /// </summary>
        private bool[] defaultIsSelected;

        // ============ Properties and access functions ===============
        /// <summary>
        /// Number of items in Items
        /// </summary>
        public int Length { get { return Items.Length; } }

        // ========================== Constructors ==================
        public ParaList()
        {
            // All three arrays start empty, so the first EnterPara call below lands at position 0.
            Items = new Parameter[0];
            paraIndex = new int[0];
            defaultIsSelected = new bool[0];
            // Fills position 0 with the placeholder. Because of this, a ParaIndex result of 0
            // never points at a real catalog parameter, and EnterPara refuses any later entry
            // whose type is 0.
            EnterPara(ParaType.Unknown, ParaType.Unknown, ParaType.Unknown,
                        "Unknown", "???", 3, false);
        }

        // ===================== Public members =================
        /// <summary>
        /// Populate Items
        /// </summary>
        public void InitializeParameterList()
        {
            // IsSelected boolean is set to false unless otherwise specified in the constructor below

            // Time and Date:
            EnterPara(ParaType.Date, ParaType.Date, ParaType.DateMDY, "Date", "M/D/Y", 0, false);
            // The date formats and Time all use Date as their ExclusiveGroupType, so NumInGroup
            // comes out as 4 for each, and Enable on any one of them makes all four available.
            EnterPara(ParaType.Date, ParaType.Date, ParaType.DateDMY, "Date", "D/M/Y", 0, false);
            EnterPara(ParaType.Date, ParaType.Date, ParaType.DateYMD, "Date", "Y/M/D", 0, false);
            // Time joins the Date exclusive group rather than a group of its own, so it is enabled
            // together with the three date formats.
            EnterPara(ParaType.Date, ParaType.Date, ParaType.Time, "Time", "HH:MM:SS", 0, false);


            // Temperature:
            EnterPara(ParaType.TempC, ParaType.TempC, ParaType.TempC,
                        "Temp", "C", 2, true);	        // Default
            // F and K share the TempC group with C, giving NumInGroup 3. Only the C entry is
            // selected by default.
            EnterPara(ParaType.TempC, ParaType.TempC, ParaType.TempF,
                        "Temp", "F", 2, false);
            EnterPara(ParaType.TempC, ParaType.TempC, ParaType.TempK,
                        "Temp", "K", 2, false);

            // Conductivity and Salinity:
            EnterPara(ParaType.CondmS, ParaType.SpCondmS, ParaType.SpCondmS,
                        "SpCond", "mS", 3, false);
            // Every conductivity-family entry has BaseType CondmS, but they are split into the
            // exclusive groups SpCondmS, CondmS, ResKohm, TDSgl and Sal. Enable(SpConduS) first
            // makes both SpCond entries available. It then recurses into each not-yet-available
            // group with the same BaseType, so the whole family becomes available.
            EnterPara(ParaType.CondmS, ParaType.SpCondmS, ParaType.SpConduS,
                        "SpCond", "uS", 1, true);	// Default
            EnterPara(ParaType.CondmS, ParaType.CondmS, ParaType.CondmS,
                        "Cond", "mS", 3, false);
            EnterPara(ParaType.CondmS, ParaType.CondmS, ParaType.ConduS,
                        "Cond", "uS", 1, false);
            // The three resistivity units form one exclusive group, ResKohm, of size 3.
            EnterPara(ParaType.CondmS, ParaType.ResKohm, ParaType.ResMohm,
                        "Resist", "MOhm*cm", 6, false);
            EnterPara(ParaType.CondmS, ParaType.ResKohm, ParaType.ResKohm,
                        "Resist", "KOhm*cm", 6, false);
            EnterPara(ParaType.CondmS, ParaType.ResKohm, ParaType.Resohm,
                        "Resist", "Ohm*cm", 6, false);
            EnterPara(ParaType.CondmS, ParaType.TDSgl, ParaType.TDSgl,
                        "TDS", "g/L", 4, false);
            EnterPara(ParaType.CondmS, ParaType.TDSgl, ParaType.TDSkgl,
                        "TDS", "kg/L", 5, false);
            // Sal is the only member of its exclusive group, so its NumInGroup is 1. It is reached
            // from the other conductivity entries only through the BaseType recursion in Enable.
            EnterPara(ParaType.CondmS, ParaType.Sal, ParaType.Sal,
                        "Sal", "ppt", 2, true);		// Default


            // Dissolved Oxygen & DO Charge:
            EnterPara(ParaType.DOsat, ParaType.DOsat, ParaType.DOsat,
                        "DOsat", "%", 1, true);		// Default
            // DOLsat has its own BaseType and group. Enabling DOsat therefore never reaches it,
            // and it becomes available only when its own type is enabled.
            EnterPara(ParaType.DOLsat, ParaType.DOLsat, ParaType.DOLsat,
                        "DOsat", "%Local", 1, false);
            // DOmgL and DOChrg each form their own exclusive group but share BaseType DOsat.
            // Enable(DOsat) reaches them through recursion.
            EnterPara(ParaType.DOsat, ParaType.DOmgL, ParaType.DOmgL,
                        "DO", "mg/L", 2, true);	// Default
            EnterPara(ParaType.DOsat, ParaType.DOChrg, ParaType.DOChrg,
                        "DOchrg", "", 1, false);


           // Chlorine & Chlorine Charge
           EnterPara(ParaType.FreeCl2, ParaType.FreeCl2, ParaType.FreeCl2,
                        "Cl2", "mg/L", 2, true);	// Default
            // Cl2Chrg does not share a BaseType with FreeCl2, so enabling one does not enable the
            // other.
            EnterPara(ParaType.Cl2Chrg, ParaType.Cl2Chrg, ParaType.Cl2Chrg,
                        "Cl2chrg", "", 1, false);


            // Pressure
            EnterPara(ParaType.PresA, ParaType.PresA, ParaType.PresA,
                        "Press", "psia", 3, false);
            // The three pressure entries each have a distinct BaseType and group, so each must be
            // enabled separately.
            EnterPara(ParaType.PresR, ParaType.PresR, ParaType.PresR,
                        "Press", "psir", 3, false);
            EnterPara(ParaType.PresG, ParaType.PresG, ParaType.PresG,
                        "Press", "psig", 3, false);

            // Depth & Flow
            EnterPara(ParaType.DepthMeters, ParaType.DepthMeters, ParaType.DepthMeters, //default
                        "Depth", "meters", 3, true);
            // Meters and feet share the DepthMeters group, giving NumInGroup 2.
            EnterPara(ParaType.DepthMeters, ParaType.DepthMeters, ParaType.DepthFeet,
                        "Depth", "feet", 3, false);

            // All fourteen flow units share the FlowM3S group, so NumInGroup is 14 for each.
            // Enable on any one flow type makes all fourteen available, and none is selected by
            // default.
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowF3S,
                        "Flow", "ft3/sec", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowF3M,
                        "Flow", "ft3/min", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowF3H,
                        "Flow", "ft3/hour", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowF3D,
                        "Flow", "ft3/day", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowGPS,
                        "Flow", "gal/sec", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowGPM,
                        "Flow", "gal/min", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowGPH,
                        "Flow", "gal/hour", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowMGD,
                        "Flow", "Mgal/day", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowM3S,
                        "Flow", "m3/sec", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowM3M,
                        "Flow", "m3/min", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowM3H,
                        "Flow", "m3/hour", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowM3D,
                        "Flow", "m3/day", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowLPS,
                        "Flow", "L/sec", 5, false);
            EnterPara(ParaType.FlowM3S, ParaType.FlowM3S, ParaType.FlowAFD,
                        "Flow", "AF/day", 5, false);
            // The six volume units form the VolumeM3 group, which is separate from the flow group.
            EnterPara(ParaType.VolumeM3, ParaType.VolumeM3, ParaType.VolumeF3,
                        "Volume", "ft3", 5, false);
            EnterPara(ParaType.VolumeM3, ParaType.VolumeM3, ParaType.VolumeGal,
                        "Volume", "gal", 5, false);
            EnterPara(ParaType.VolumeM3, ParaType.VolumeM3, ParaType.VolumeMGal,
                        "Volume", "Mgal", 5, false);
            EnterPara(ParaType.VolumeM3, ParaType.VolumeM3, ParaType.VolumeM3,
                        "Volume", "m3", 5, false);
            EnterPara(ParaType.VolumeM3, ParaType.VolumeM3, ParaType.VolumeL,
                        "Volume", "L", 5, false);
            EnterPara(ParaType.VolumeM3, ParaType.VolumeM3, ParaType.VolumeAF,
                        "Volume", "acre*ft", 5, false);


            // pH and Oxidation Reduction Potential mV:
            //    pH							// Default
            EnterPara(ParaType.pH, ParaType.pH, ParaType.pH, "pH", "", 2, true);
            // pH and pH mV have different BaseTypes, so each is enabled on its own. Both are
            // default-selected.
            EnterPara(ParaType.pHmv, ParaType.pHmv, ParaType.pHmv, "pH", "mV", 1, true);	// Default
            EnterPara(ParaType.Orp, ParaType.Orp, ParaType.Orp, "Orp", "mV", 1, true);	// Default


            // Nitrates
            EnterPara(ParaType.NH4, ParaType.NH4, ParaType.NH4,
                        "NH4+ N", "mg/L", 4, true);	// Default
            EnterPara(ParaType.NH4mv, ParaType.NH4mv, ParaType.NH4mv,
                        "NH4+ N", "mV", 1, true);	// Default
            // NH3 shares BaseType NH4 with NH4+ N but sits in a different group. Enabling either
            // one reaches the other through the recursion in Enable.
            EnterPara(ParaType.NH4, ParaType.NH3, ParaType.NH3,
                        "NH3 N", "mg/L", 4, true);	// Default
            EnterPara(ParaType.NO3, ParaType.NO3, ParaType.NO3,
                        "NO3- N", "mg/L", 4, true);	// Default
            EnterPara(ParaType.NO3mv, ParaType.NO3mv, ParaType.NO3mv,
                        "NO3- N", "mV", 1, true);	// Default
            EnterPara(ParaType.Cl, ParaType.Cl, ParaType.Cl,
                        "Cl-", "mg/L", 5, true);	// Default
            EnterPara(ParaType.Clmv, ParaType.Clmv, ParaType.Clmv,
                        "Cl-", "mV", 1, true);	// Default


            // PAR Sensors
            EnterPara(ParaType.PAR1, ParaType.PAR1, ParaType.PAR1,
                        "PAR1", "", 1, true);		// Default
            EnterPara(ParaType.PAR2, ParaType.PAR2, ParaType.PAR2,
                        "PAR2", "", 1, true);		// Default


            // Turbidity Sensors
            EnterPara(ParaType.Turb6026, ParaType.Turb6026, ParaType.Turb6026,
                        "Turbid", "NTU", 1, true);	// Default
            EnterPara(ParaType.Turb6136, ParaType.Turb6136, ParaType.Turb6136,
                        "Turbid+", "NTU", 1, true);	// Default


            // Chlorophyll
            EnterPara(ParaType.Chl, ParaType.Chl, ParaType.Chl,
                        "Chl", "ug/L", 1, true);		// Default
            EnterPara(ParaType.Chl_RFU, ParaType.Chl_RFU, ParaType.Chl_RFU,
                        "Chl", "RFU", 1, true);		// Default
            EnterPara(ParaType.Rhod, ParaType.Rhod, ParaType.Rhod,
                        "Rhod", "ug/L", 1, true);		// Default

            // Luminescent Dissolved Oxygen
            EnterPara(ParaType.LDOsat, ParaType.LDOsat, ParaType.LDOsat,
                        "ODOsat", "%", 1, true);		// Default
            // Like DOLsat, the local-saturation entry stands alone and is not pulled in by
            // enabling LDOsat.
            EnterPara(ParaType.LDOLsat, ParaType.LDOLsat, ParaType.LDOLsat,
                        "ODOsat", "%Local", 1, false);
            EnterPara(ParaType.LDOsat, ParaType.LDOmgL, ParaType.LDOmgL,
                        "ODO", "mg/L", 1, true);		// Default


            // Blue Green Algae
            EnterPara(ParaType.PC, ParaType.PC, ParaType.PC,
                        "BGA-PC", "", 0, true);	// Default
            EnterPara(ParaType.PC_RFU, ParaType.PC_RFU, ParaType.PC_RFU,
                        "BGA-PC", "RFU", 1, true);	// Default
            EnterPara(ParaType.PE, ParaType.PE, ParaType.PE,
                        "BGA-PE", "", 0, true);		// Default
            EnterPara(ParaType.PE_RFU, ParaType.PE_RFU, ParaType.PE_RFU,
                        "BGA-PE", "RFU", 1, true);	// Default


            // Two Auxiliary sensors
            EnterPara(ParaType.OptAux1, ParaType.OptAux1, ParaType.OptAux1,
                        "AUX1", "", 6, true);		// Default
            EnterPara(ParaType.OptAux1mv, ParaType.OptAux1mv, ParaType.OptAux1mv,
                        "AUX1", "mV", 1, true);		// Default
            EnterPara(ParaType.OptAux2, ParaType.OptAux2, ParaType.OptAux2,
                        "AUX2", "", 6, true);		// Default
            EnterPara(ParaType.OptAux2mv, ParaType.OptAux2mv, ParaType.OptAux2mv,
                        "AUX2", "mV", 1, true);		// Default


            // Barometer
            EnterPara(ParaType.BaroPsi, ParaType.BaroPsi, ParaType.BarommHg,
                            "Baro", "mmHg", 1, true);	// Default
            // The six barometer units share the BaroPsi group. Only mmHg is default-selected.
            EnterPara(ParaType.BaroPsi, ParaType.BaroPsi, ParaType.BaroinHg,
                            "Baro", "inHg", 1, false);
            EnterPara(ParaType.BaroPsi, ParaType.BaroPsi, ParaType.BaromBar,
                            "Baro", "mBar", 1, false);
            EnterPara(ParaType.BaroPsi, ParaType.BaroPsi, ParaType.BaroPsi,
                            "Baro", "Psi", 1, false);
            EnterPara(ParaType.BaroPsi, ParaType.BaroPsi, ParaType.BaroAtm,
                            "Baro", "Atm", 1, false);
            EnterPara(ParaType.BaroPsi, ParaType.BaroPsi, ParaType.BaroKPa,
                            "Baro", "KPa", 1, false);


            // Geographic location
            EnterPara(ParaType.Latitude, ParaType.Latitude, ParaType.Latitude,
                            "Latitude", "Deg", 1, true);
            EnterPara(ParaType.Longitude, ParaType.Longitude, ParaType.Longitude,
                            "Longitude", "Deg", 1, true);
            EnterPara(ParaType.SiteNum, ParaType.SiteNum, ParaType.SiteNum,
                            "SiteNum", "", 1, true);
            // Battery information
            EnterPara(ParaType.Batt, ParaType.Batt, ParaType.Batt,
                            "Battery", "volts", 1, true);
            // Must follow the last EnterPara call, because EnterPara never sets NumInGroup. Until
            // this runs, the counts in Items are stale.
            CleanNumInGroupAndParaIndex();
        }

        /// <summary>
        /// Set NumInGroup[i] based on ExclusiveGroupType[i] and rebuild the type index.
        /// </summary>
        public void CleanNumInGroupAndParaIndex()
        {
            int i, j, ExclusiveGroupType, Type;

            // Discards the old index so it is rebuilt purely from the current contents of Items.
            paraIndex = new int[0];

            // Set NumInGroup field
            for( i = 0; i < Length; i++ )
            {
                // Counts every entry, including itself, whose ExclusiveGroupType matches. This
                // scans the whole list once for each entry. Examples: Flow gives 14, Date gives 4
                // and Sal gives 1.
                Items[i].NumInGroup = 0;
                ExclusiveGroupType = Items[i].ExclusiveGroupType;
                for( j = 0; j < Length; j++ )
                    if( Items[j].ExclusiveGroupType == ExclusiveGroupType ) Items[i].NumInGroup++;

                // Set ParaIndex
                Type = Items[i].Type;
                // Grows the index so the type code can be used directly as a subscript.
                // Array.Resize keeps the existing slots and zero-fills the new ones.
                if (paraIndex.Length < Type + 1)
                    Array.Resize(ref paraIndex, Type + 1);
                // Entries are visited in order, so each type's slot ends up holding that entry's
                // position in Items.
                paraIndex[Type] = i;
            }
        }

        // Several ways to define a parameter in the list
        public void  EnterPara(int BaseType, int ExclusiveGroupType, int Type,
                     string Name, string Units, int Resolution, 
                     bool DefaultIsSelected)
        {
            // Integer form without rename data. It forwards with empty NewName and NewUnits, and
            // reuses Resolution as NewResolution.
            EnterPara(BaseType, ExclusiveGroupType, Type,
                               Name, Units, Resolution,
                               "", "", Resolution, 
                               DefaultIsSelected);
        }
        /// <summary>
        /// Casts the ParaType values to int and forwards with no rename data. The catalog in
        /// InitializeParameterList uses this form.
        /// </summary>
        public void EnterPara(ParaType BaseType, ParaType ExclusiveGroupType, ParaType Type,
                            string Name, string Units, int Resolution,
                            bool DefaultIsSelected)
        {
            EnterPara((int)BaseType, (int)ExclusiveGroupType, (int)Type,
                       Name, Units, Resolution, "", "", Resolution, DefaultIsSelected);
        }
        /// <summary>
        /// ParaType form that carries rename data; it casts and forwards.
        /// </summary>
        public void EnterPara(ParaType BaseType, ParaType ExclusiveGroupType, ParaType Type,
                             string Name, string Units, int Resolution,
                             string NewName, string NewUnits, int NewResolution,
                             bool DefaultIsSelected)
        {
            EnterPara((int)BaseType, (int)ExclusiveGroupType, (int)Type,
                       Name, Units, Resolution, NewName, NewUnits, NewResolution, DefaultIsSelected);
        }
        /// <summary>
        /// Every other overload ends here. It appends one entry to Items and defaultIsSelected and
        /// records the entry's position in paraIndex.
        /// </summary>
        public void EnterPara(int BaseType, int ExclusiveGroupType, int Type,
                     string Name, string Units, int Resolution,
                     string NewName, string NewUnits, int NewResolution,
                     bool DefaultIsSelected)
        {
            // The current length is the position the new entry will take. For example, the first
            // catalog call after the constructor lands at 1, so paraIndex[(int)ParaType.DateMDY]
            // becomes 1.
            int i = Items.Length;

            // Type is zero only for the first "unknown" entry
            if (Type == 0 && i != 0)
                return;

            // Don't add dulicate types.
            if (ParaIndex(Type) != 0)
                return;


            // Set up information in current entry
            Array.Resize(ref Items, i + 1);
            // Grows in step with Items to keep the two arrays parallel.
            Array.Resize(ref defaultIsSelected, i + 1);
            defaultIsSelected[i] = DefaultIsSelected;
            Items[i].BaseType = BaseType;
            Items[i].ExclusiveGroupType = ExclusiveGroupType;
            Items[i].Type = Type;
            Items[i].OriginalName = Name;
            Items[i].OriginalUnits = Units;
            Items[i].NewName = NewName;
            Items[i].NewUnits = NewUnits;

            // Enter into index:
            if (paraIndex.Length < Type + 1)
                Array.Resize(ref paraIndex, Type + 1);
            // Makes the new type visible to ParaIndex straight away, so a second call with the
            // same type is caught by the duplicate check above.
            paraIndex[Type] = i;
        }
        /// <summary>
        /// Copies names and types from an existing Parameter but passes 0 for both resolutions.
        /// NumInGroup is not carried over, so CleanNumInGroupAndParaIndex must be run after a batch
        /// of these calls.
        /// </summary>
        public void EnterPara(Parameter item, bool DefaultIsSelected)
        {
            EnterPara(item.BaseType, item.ExclusiveGroupType, item.Type,
                       item.OriginalName, item.OriginalUnits, 0,
                       item.NewName, item.NewUnits, 0, DefaultIsSelected);
        }


        // Return the index into Items corresponding to the passed type.
        public int ParaIndex(ParaType t)
        {
            // Casts and defers to the integer form.
            return ParaIndex((int)t);
        }
        public int ParaIndex(int t)
        {
            // Codes below 1 or beyond the end of paraIndex return 0. Codes inside the range that
            // were never entered also return 0, because the slots Array.Resize adds hold 0.
            if (t >= 1 && t <= paraIndex.Length - 1)
                return paraIndex[t];
            // A result of 0 means "absent" to EnterPara and Enable.
            return 0;
        }

        // Access functions:
        public int ExclusiveGroupType(int index) { return Items[index].ExclusiveGroupType; }
        /// <summary>
        /// Takes a position in Items, not a type code. An index outside Items throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int Type(int index) { return Items[index].Type; }

        /// <summary>
        /// Marks every entry available except those with Type 0, so the placeholder stays
        /// unavailable.
        /// </summary>
        public void EnableAll()
        {
            int j;
            for (j = 0; j < Items.Length; j++)
                if (Items[j].Type != 0) Items[j].SetAvailable(true);
                else Items[j].SetAvailable(false);
        }

        /// <summary>
        /// Clears availability on all entries, including position 0.
        /// </summary>
        public void DisableAll()
        {
            int j;
            for (j = 0; j < Items.Length; j++)
                Items[j].SetAvailable(false);
        }

        /// <summary>
        /// Enable type, and types related to type.
        /// Two types are "related" if they are in the same ExclusiveGroupType or
        /// if they have the same BaseType and at least one is enabled.
        /// </summary>
        /// <param name="type">The type to enable</param>
        public void Enable(int type)
        {
            // A result of 0 means the type is unknown or is the placeholder's, so nothing is
            // enabled.
            int i = ParaIndex(type);
            if (i == 0)
                return;
            // The group and base are read before i is reused as the loop counter below.
            int exGroup = Items[i].ExclusiveGroupType;
            int baseGroup = Items[i].BaseType;

            // Enable members of exclusive type, and recurse for sensors that
            // are not yet enabled
            for (i = 0; i < Items.Length; i++)
                if (Items[i].ExclusiveGroupType == exGroup)
                    Items[i].SetAvailable(true);
                else if (Items[i].BaseType == baseGroup)
                    if (!Items[i].IsAvailable()) Enable(Items[i].Type);
        }

        /// <summary>
        /// Enables each listed type in order. Entries that are already available are simply set
        /// again.
        /// </summary>
        public void Enable(int[] type)
        {
            int j;
            for (j = 0; j < type.Length; j++)
                Enable(type[j]);
        }


        /// <summary>
        /// Takes a position in Items, not a type code. Positions at or past the end return false
        /// rather than throwing. Position 0, the placeholder, was entered with false.
        /// </summary>
        public bool GetDefaultIsSelected(int i)
        {
            if (i >= defaultIsSelected.Length)
                return false;
            return defaultIsSelected[i];
        }
    }
}
