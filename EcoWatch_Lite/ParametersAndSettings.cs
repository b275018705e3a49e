/*
 * Defines the numeric parameter type codes, a model for choosing which parameters are selected and
 * available, and the serializable user settings. EcoWatchLiteParameters wraps a ParaList and keeps
 * two arrays of type codes. Its Reset methods rebuild the selection and then call
 * CleanSelectedAndAvailableParams. That method places a date entry, a date-order entry, the
 * selected types and then the remaining available types. A shared used array indexed by ParaList
 * position lets only the first type of each exclusive group through. EcoWatchLiteSettings holds
 * the communication, upload, window and color settings, and SerializableColor stores a Color as
 * four ints.
 */
using System;

using MiscLib;

#pragma warning disable 1591
#pragma warning disable 1573

namespace EcoWatch_Lite
{
	/// <summary>
	/// The code compares these numbers with stored codes (for example (int)ParaType.Date, 153,
	/// against ExclusiveGroupType), so each value matters; declaration order is not numeric order,
	/// since ResKohm is 8 and ResMohm is 9.
	/// </summary>
	public enum ParaType { Unknown = 0, TempC = 1, TempF = 2, TempK = 3, CondmS = 4, ConduS = 5, SpCondmS = 6, SpConduS = 7, ResMohm = 9, ResKohm = 8, Resohm = 94, TDSgl = 10, DateDMY = 51, DateMDY = 52, DateYMD = 53, Time = 54, Date = 153, TDSkgl = 95, Sal = 12, DOsat = 14, DOLsat = 200, DOmgL = 15, DOChrg = 96, FreeCl2 = 209, Cl2Chrg = 210, PresA = 20, PresG = 21, PresR = 104, DepthFeet = 23, DepthMeters = 22, FlowF3S = 118, FlowGPM = 119, FlowMGD = 120, FlowM3S = 121, FlowLPS = 122, FlowGPS = 164, FlowGPH = 165, FlowF3M = 166, FlowF3H = 167, FlowF3D = 168, FlowM3M = 169, FlowM3H = 170, FlowM3D = 171, FlowAFD = 172, VolumeF3 = 123, VolumeGal = 124, VolumeM3 = 125, VolumeL = 126, VolumeMGal = 173, VolumeAF = 174, pH = 18, pHmv = 17, Orp = 19, NH4 = 48, NH4mv = 108, NH3 = 47, NO3 = 106, NO3mv = 101, Cl = 112, Clmv = 145, PAR1 = 201, PAR2 = 202, Turb6026 = 37, Turb6136 = 203, Chl = 193, Chl_RFU = 194, Rhod = 204, LDOsat = 211, LDOmgL = 212, LDOLsat = 214, PC = 215, PC_RFU = 216, PE = 217, PE_RFU = 218, OptAux1 = 219, OptAux1mv = 220, OptAux2 = 221, OptAux2mv = 222, Batt = 28, BaroPsi = 24, BaroAtm = 25, BarommHg = 26, BaroinHg = 27, BaromBar = 80, BaroKPa = 92, Latitude = 196, Longitude = 197, SiteNum = 117 }

	[Serializable]
	public class EcoWatchLiteParameters
	{
		public ParaInfo.ParaList ParaList;
		/// <summary>
		/// Both arrays hold ParaType codes, not positions in ParaList.Items.
		/// </summary>
		public int[] SelectedParams;
		public int[] AvailableParams;

		public EcoWatchLiteParameters()
		{
			SelectedParams = new int[0];
			AvailableParams = new int[0];
			ParaList = new ParaInfo.ParaList();
		}
		/// <summary>
		/// Source entries go into the new list first, then this object's own entries; each own
		/// entry's NewName and NewUnits are then copied onto the entry found by its type, so
		/// renames carry over into the rebuilt list.
		/// </summary>
		public void CleanFromSource(EcoWatchLiteParameters source)
		{
			ParaInfo.ParaList newParaList = new ParaInfo.ParaList();
			newParaList.CleanNumInGroupAndParaIndex();
			for (int n = 0; n < source.ParaList.Items.Length; ++n)
			{
				newParaList.EnterPara(source.ParaList.Items[n], source.ParaList.GetDefaultIsSelected(n));
			}
			for (int n = 0; n < ParaList.Items.Length; ++n)
			{
				newParaList.EnterPara(ParaList.Items[n], ParaList.GetDefaultIsSelected(n));
				int index = newParaList.ParaIndex(ParaList.Items[n].Type);
				newParaList.Items[index].NewName = ParaList.Items[n].NewName;
				newParaList.Items[index].NewUnits = ParaList.Items[n].NewUnits;
			}
			ParaList = newParaList;
			ParaList.CleanNumInGroupAndParaIndex();
		}
		/// <summary>
		/// DisableAll runs first, so afterwards only the codes in list have been enabled.
		/// </summary>
		public void SetAvailableFromList(int[] list)
		{
			ParaList.DisableAll();
			for (int n = 0; n < list.Length; ++n)
			{
				ParaList.Enable(list[n]);
			}
		}
		public void ResetSelectedFromDefault()
		{
			// A fresh used array means duplicates and later members of an already-entered group
			// are dropped among the defaults.
			bool[] used = new bool[ParaList.Items.Length];
			SelectedParams = new int[0];
			AvailableParams = new int[0];
			for (int n = 0; n < ParaList.Items.Length; ++n) if (ParaList.GetDefaultIsSelected(n)) EnterParam(ref used, ref SelectedParams, ParaList.Items[n].Type);
			CleanSelectedAndAvailableParams();
		}
		public void ResetSelectedFromSource(int[] source)
		{
			bool[] used = new bool[ParaList.Items.Length];
			SelectedParams = new int[0];
			AvailableParams = new int[0];
			// Source order is kept; unknown, unavailable, duplicate or group-conflicting codes are
			// dropped by EnterParam.
			for (int n = 0; n < source.Length; ++n) EnterParam(ref used, ref SelectedParams, source[n]);
			CleanSelectedAndAvailableParams();
		}
		public void CleanSelectedAndAvailableParams()
		{
			bool[] used = new bool[ParaList.Items.Length];
			int[] newSelectedParams = new int[0];
			int[] newAvailableParams = new int[0];
			// The date order comes from the culture's short date pattern: "M/d/yyyy" gives "MDY",
			// while "dd.MM.yyyy" has no '/' and gives "D", so no date-order code is entered.
			string[] TimeParts = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Split('/');
			string TimeOrder = "";
			for (int n = 0; n < TimeParts.Length; ++n) TimeOrder += TimeParts[n].Substring(0, 1).ToUpper();

			// Reserve space for date (and exactly one date)
			EnterDate(ref used, ref newSelectedParams, SelectedParams);
			// The available list is searched too, so a date entry lands in the selection even when
			// none was selected; all date entries share the Date group, so only the first one
			// found is kept.
			EnterDate(ref used, ref newSelectedParams, AvailableParams);

			// Enter date order
			if (TimeOrder == "MDY") EnterParam(ref used, ref newSelectedParams, (int)ParaType.DateMDY);
			else if (TimeOrder == "YMD") EnterParam(ref used, ref newSelectedParams, (int)ParaType.DateYMD);
			else if (TimeOrder == "DMY") EnterParam(ref used, ref newSelectedParams, (int)ParaType.DateDMY);

			// Enter selected parameters
			EnterParams(ref used, ref newSelectedParams, SelectedParams);
			// Because used is shared, a type already placed in the selected list is skipped here,
			// so no type appears in both lists.
			EnterParams(ref used, ref newAvailableParams, AvailableParams);

			// Then enter all AVAILABLE parameters not already in selected list, if possible
			for (int n = 0; n < ParaList.Items.Length; ++n)
				if (!used[n])
					if (ParaList.Items[n].IsAvailable())
						EnterParam(ref used, ref newAvailableParams, ParaList.Items[n].Type);

			// The arrays are replaced only at the end because the helper calls above read the old
			// SelectedParams and AvailableParams while the new ones are built.
			SelectedParams = newSelectedParams;
			AvailableParams = newAvailableParams;
		}
		private void EnterDate(ref bool[] used, ref int[] newParams, int[] Params)
		{
			// From a given parameter list, enters one and only date parameter type in the new list
			for (int n = 0; n < Params.Length; ++n)
			{
				// Index 0 means the code is not in ParaList, so it is skipped.
				int index = ParaList.ParaIndex(Params[n]);
				if (index != 0 && ParaList.Items[index].ExclusiveGroupType == (int)ParaType.Date)
                    EnterParam(ref used, ref newParams, Params[n]);
			}
		}
		private void EnterParams(ref bool[] used, ref int[] newParams, int[] Params)
		{
			for (int n = 0; n < Params.Length; ++n)
				EnterParam(ref used, ref newParams, Params[n]);
		}
		/// <summary>
		/// Appends the code only if it is known, available and its position is not yet used; it
		/// then marks every entry sharing its ExclusiveGroupType, so of two group mates whichever
		/// is entered first wins.
		/// </summary>
		private void EnterParam(ref bool[] used, ref int[] newParams, int paraType)
		{
			int index = ParaList.ParaIndex(paraType);
			if (index != 0 && ParaList.Items[index].IsAvailable() && !used[index])
			{
				Array.Resize(ref newParams, newParams.Length + 1);
				newParams[newParams.Length - 1] = paraType;
				for (int n = 0; n < ParaList.Items.Length; ++n)
					if (ParaList.Items[n].ExclusiveGroupType == ParaList.Items[index].ExclusiveGroupType)
						used[n] = true;
			}
		}
	}
	[Serializable]
	public struct EcoWatchLiteSettings
	{
		public CommSettings CommSettings;
		public FileUpload FileUpload;
		public TerminalSettings TerminalSettings;
		public string CodeUpdateLanguage;
		public ReleaseKey[] ReleaseKeys;
		public bool UseLocalServer;
		public System.Drawing.Point Location;
		public System.Drawing.Size Size;
		public bool UseDefaultForAllParameters;
		public bool FourDigitYear;
		public string[] RecentFolders;
		public bool SeparateDateTime;
		public string ReportTemplatePath;
		public SerializableColor FileInfoBackgroundColor;
		public SerializableColor DataBackgroundColor;
		/// <summary>
		/// The release names whose firmware may be offered: "rel" always, then the name each
		/// enabled release key unlocks with the given key (a key that unlocks nothing is skipped).
		/// </summary>
		public string[] EnabledReleases(byte[] key)
		{
			// "rel" is always the first name returned.
			System.Collections.Generic.List<string> releases = new System.Collections.Generic.List<string> { "rel" };
			// A null ReleaseKeys is treated as an empty array.
			foreach (ReleaseKey releaseKey in ReleaseKeys ?? new ReleaseKey[0])
			{
				string name = releaseKey.Enabled ? EncryptString.GetKeyname(releaseKey.Key, key) : "";
				if (name != "") releases.Add(name);
			}
			return releases.ToArray();
		}
	}
	public enum ShowSettingsDialogError { None, FileUploadLocationInvalid, ReportTemplatePathInvalid }
	public struct ReleaseKey
	{
		public string Key;
		public bool Enabled;
	}

	public enum CommMode { None, Terminal, Updater }

	public struct TerminalSettings
	{
		public int FontSize;
	}
	public struct FileUpload
	{
		public string DirPath;
	}
	public struct CommSettings
	{
		public int BaudRate; //int for AltBaud compatibility
		public string PortName;
	}


	/// <summary>
	/// Serializable version of System.Drawing.Color
	/// Used for the "FileInfoBackgroundColor" user setting
	/// </summary>
	public struct SerializableColor
	{
		public int A;
		public int R;
		public int G;
		public int B;
		/// <summary>
		/// Each channel is stored as an int; Color() rebuilds the value with Color.FromArgb, which
		/// throws if a field is outside 0 to 255.
		/// </summary>
		public SerializableColor(System.Drawing.Color c) { A = c.A; R = c.R; G = c.G; B = c.B; }
		public System.Drawing.Color Color() { return System.Drawing.Color.FromArgb(A, R, G, B); }
	}

	[Serializable]
	public struct Parameter
	{
		public int BaseType;
		public int ExclusiveGroupType;
		public int Type;
		public string OriginalName;
		public string OriginalUnits;
		public string NewName;
		public string NewUnits;
		private bool available;
		public int NumInGroup;
		public void SetAvailable(bool available) { this.available = available; }
		public bool IsAvailable() { return available; }
		/// <summary>
		/// If either NewName or NewUnits is non-empty, both replace the originals: NewName "Temp"
		/// with empty NewUnits shows "Temp", not "Temp C".
		/// </summary>
		public override string ToString() { return (NewName == "" && NewUnits == "" ? OriginalName + " " + OriginalUnits : NewName + " " + NewUnits).Trim(); }
		public string Name() { return (NewName == "" && NewUnits == "" ? OriginalName : NewName).Trim(); }
		public string Units() { return (NewName == "" && NewUnits == "" ? OriginalUnits : NewUnits).Trim(); }
		/// <summary>
		/// Returns 1 when the parameter has been renamed and 0 when the original name and units are
		/// used.
		/// </summary>
		public int State() { return NewName == "" && NewUnits == "" ? 0 : 1; }
	}
}
