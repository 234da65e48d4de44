/*
 * Holds the bindable state of one connected device: its name, kind, connection state, current game
 * and games view model. It raises change notifications when those values change. A static resolver
 * turns a model number, product type and colour into a DeviceKind. It tries a model-number table
 * first, then a product-type table qualified by colour, then substring matching on the product
 * type. Both tables are built lazily from resource strings and kept in shared LookupCaches fields
 * for later calls, and GetIconKey maps the resulting kind to the asset name that IconFile loads.
 */
using System;
using System.Collections.Generic;
using Common.UI.Presenters;
using Common.UI.Converters.TypeConverters;
using AngryBirdsScoreSaver.Presenters;

namespace App.Core
{
	public class DevicePresenter : PropertyChangedClass
	{
		/// <summary>
		/// Each entry is passed to ResourceLocator.GetString to fetch one product-type key. The
		/// entry's position in this array becomes the index the switch in ResolveDeviceKind
		/// branches on, so reordering or inserting entries shifts which kind every later key
		/// resolves to.
		/// </summary>
		private static readonly int[] ProductTypeKeyOffsets = new int[] {
			10326, 10341, 10356, 10371, 10386, 10401, 10416, 10431, 10446, 10461, 10476,
			10495, 10514, 10533, 10552, 10571, 10590, 10609, 10628, 10643, 10658
		};

		public const string HighscoreFileName = StorageNames.HighScoresFile;

		/// <summary>
		/// Uses the "description|pattern" filter syntax of file dialogs, with the file name itself
		/// as the only pattern.
		/// </summary>
		public const string FileFilter = "Highscore file (" + HighscoreFileName + ")|" + HighscoreFileName;

		public const string SettingsFileName = StorageNames.SettingsLuaFile;

		public const string SettingsFilter = "Settings file (" + SettingsFileName + ")|" + SettingsFileName;

		public DevicePresenter()
		{
		}

		/// <summary>
		/// Unlike the other settable properties, setting this raises no change notification.
		/// </summary>
		public string UDID {
			get { return udid; }
			set { udid = value; }
		}

		public string DeviceName {
			get { return deviceName; }
			set { if (deviceName != value) { deviceName = value; base.OnPropertyChanged("DeviceName"); } }
		}

		public DeviceKind DeviceType {
			get { return deviceType; }
			// IsIPad is derived from DeviceType, so its notification is raised here too so that
			// bindings to it refresh.
			set { if (deviceType != value) { deviceType = value; base.OnPropertyChanged("DeviceType"); base.OnPropertyChanged("IsIPad"); } }
		}

		public States State {
			get { return state; }
			set { if (state != value) { state = value; base.OnPropertyChanged("State"); } }
		}

		/// <summary>
		/// True for nine kinds: IPad, the IPad2 to IPad4 variants in both colours, IPadAir and
		/// IPadMini.
		/// </summary>
		public bool IsIPad {
			get { return this.DeviceType == DeviceKind.IPad || this.DeviceType == DeviceKind.IPad2 || this.DeviceType == DeviceKind.IPad2Black || this.DeviceType == DeviceKind.IPad3 || this.DeviceType == DeviceKind.IPad3Black || this.DeviceType == DeviceKind.IPad4 || this.DeviceType == DeviceKind.IPad4Black || this.DeviceType == DeviceKind.IPadAir || this.DeviceType == DeviceKind.IPadMini; }
		}

		public AngryBirdGame CurrentGame {
			get { return currentGame; }
			set { if (currentGame != value) { currentGame = value; base.OnPropertyChanged("CurrentGame"); } }
		}

		public System.Windows.Media.Imaging.BitmapSource IconFile {
			get {
				// Computed on every read from the current DeviceType; the key is lower-cased
				// before it is placed in the asset path.
				string text = string.Format("/AngryBirdsScoreSaver;component/Assets/Devices/{0}.png", GetIconKey(this.DeviceType).ToLower());
				return DPIAwareImageSourceConverter.Current.ConvertFromString(text) as System.Windows.Media.Imaging.BitmapSource;
			}
		}

		public GameViewModel AngryBirdsGames {
			get { return games; }
			set { if (games != value) { games = value; base.OnPropertyChanged("AngryBirdsGames"); } }
		}

		/// <summary>
		/// Returns Unknown when no stage matches, including when productType is null.
		/// </summary>
		public static DeviceKind ResolveDeviceKind(string productType, string modelNumber, string deviceColor)
		{
			if (!string.IsNullOrEmpty(modelNumber)) {
				// Built once, on the first call that has a model number, and kept in the shared
				// cache; each key maps to its load position, 0 to 164. Dictionary.Add throws if
				// two loaded strings are equal.
				if (LookupCaches.ModelNumbers == null) {
					Dictionary<string, int> modelNumbers = new Dictionary<string, int>(165);
					for (int i = 0; i < 165; i++) {
						modelNumbers.Add(ResourceLocator.GetString(8511 + i * 11), i);
					}
					LookupCaches.ModelNumbers = modelNumbers;
				}
				int modelIndex;
				// An unmatched model number does not return here; control falls on to the
				// product-type checks.
				if (LookupCaches.ModelNumbers.TryGetValue(modelNumber, out modelIndex)) {
					// Bounds are tested in ascending order, so each test only needs its upper
					// limit. For example, index 30 fails <= 25 and passes <= 34, giving IPad3,
					// while 163 and 164 pass every test and reach Watch2LargeCellular.
					if (modelIndex <= 5) {
						return DeviceKind.IPad;
					}
					if (modelIndex <= 25) {
						return DeviceKind.IPad2;
					}
					if (modelIndex <= 34) {
						return DeviceKind.IPad3;
					}
					if (modelIndex <= 43) {
						return DeviceKind.IPad3Black;
					}
					if (modelIndex <= 55) {
						return DeviceKind.IPad4;
					}
					if (modelIndex <= 67) {
						return DeviceKind.IPad4Black;
					}
					if (modelIndex <= 79) {
						return DeviceKind.IPadAir;
					}
					if (modelIndex <= 91) {
						return DeviceKind.IPadMini;
					}
					if (modelIndex <= 94) {
						return DeviceKind.IPhone;
					}
					if (modelIndex <= 102) {
						return DeviceKind.IPhone3G;
					}
					if (modelIndex <= 111) {
						return DeviceKind.IPhone4White;
					}
					if (modelIndex <= 120) {
						return DeviceKind.IPhone4Black;
					}
					if (modelIndex <= 132) {
						return DeviceKind.IPhone4SWhite;
					}
					if (modelIndex <= 144) {
						return DeviceKind.IPhone4SBlack;
					}
					if (modelIndex <= 152) {
						return DeviceKind.Watch1Small;
					}
					if (modelIndex <= 154) {
						return DeviceKind.Watch2Small;
					}
					if (modelIndex <= 156) {
						return DeviceKind.Watch4Small;
					}
					if (modelIndex <= 158) {
						return DeviceKind.Watch3Small;
					}
					if (modelIndex <= 160) {
						return DeviceKind.Watch2Large;
					}
					if (modelIndex <= 162) {
						return DeviceKind.Watch3Large;
					}
					return DeviceKind.Watch2LargeCellular;
				}
			}
			if (!string.IsNullOrEmpty(productType)) {
				// The product-type table is only consulted when a colour is also present; without
				// one, control goes straight to the substring fallback.
				if (!string.IsNullOrEmpty(deviceColor)) {
					if (LookupCaches.ProductTypes == null) {
						Dictionary<string, int> productTypes = new Dictionary<string, int>(ProductTypeKeyOffsets.Length);
						for (int i = 0; i < ProductTypeKeyOffsets.Length; i++) {
							productTypes.Add(ResourceLocator.GetString(ProductTypeKeyOffsets[i]), i);
						}
						LookupCaches.ProductTypes = productTypes;
					}
					int productIndex;
					if (LookupCaches.ProductTypes.TryGetValue(productType, out productIndex)) {
						// The array has 21 entries, so every index the lookup can yield, 0 to 20,
						// has a case here.
						switch (productIndex) {
						case 0:
						case 1:
							return DeviceKind.IPad;
						case 2:
						case 3:
						case 4:
						case 5:
						case 6:
						case 7:
						case 8:
							// This is an exact, case-sensitive comparison, so "White" gives
							// IPad2Black here. Case 9 lower-cases the colour and searches it
							// instead, so "Pearl White" gives IPadAir there.
							if (deviceColor == "white") {
								return DeviceKind.IPad2;
							}
							return DeviceKind.IPad2Black;
						case 9:
							if (deviceColor.ToLower().IndexOf("white") > -1) {
								return DeviceKind.IPadAir;
							}
							return DeviceKind.IPadMini;
						case 10:
							return DeviceKind.IPhone;
						case 11:
							return DeviceKind.IPhone3G;
						case 12:
							return DeviceKind.IPhone3GS;
						case 13:
						case 14:
							if (deviceColor == "white") {
								return DeviceKind.IPhone4White;
							}
							return DeviceKind.IPhone4Black;
						case 15:
							if (deviceColor == "white") {
								return DeviceKind.IPhone4SWhite;
							}
							return DeviceKind.IPhone4SBlack;
						case 16:
						case 17:
							if (deviceColor.ToLower().IndexOf("white") > -1) {
								return DeviceKind.IPod;
							}
							return DeviceKind.IPod1;
						case 18:
							return DeviceKind.IPod2;
						case 19:
							return DeviceKind.IPod3;
						case 20:
							return DeviceKind.Watch;
						}
					}
				}
			}
			// Last resort on the raw product type, matched case-insensitively. The checks run in
			// order, so a string containing both "ipad" and "watch" resolves to IPad4.
			if (productType != null) {
				if (productType.ToLower().IndexOf("ipad") > -1) {
					return DeviceKind.IPad4;
				}
				if (productType.ToLower().IndexOf("ipod") > -1) {
					return DeviceKind.IPod;
				}
				if (productType.ToLower().IndexOf("watch") > -1) {
					return DeviceKind.Watch2Small;
				}
			}
			return DeviceKind.Unknown;
		}

		/// <summary>
		/// Maps a kind to the asset name IconFile loads. Unknown and any unlisted value give
		/// "IPhone", and Watch1Large reads its name from resources.
		/// </summary>
		public static string GetIconKey(DeviceKind kind)
		{
			switch (kind) {
			case DeviceKind.Unknown:
				return "IPhone";
			case DeviceKind.IPad:
				return "ipad";
			case DeviceKind.IPad2:
			case DeviceKind.IPad3:
			case DeviceKind.IPad4:
				return "iPhone4";
			case DeviceKind.IPad2Black:
			case DeviceKind.IPad3Black:
			case DeviceKind.IPad4Black:
				return "iPhone5";
			case DeviceKind.IPadAir:
				return "iPhone6";
			case DeviceKind.IPadMini:
				return "iPhone6Plus";
			case DeviceKind.IPhone:
				return "iPad1";
			case DeviceKind.IPhone3G:
				return "iPad2";
			case DeviceKind.IPhone3GS:
				return "iPad2Mini";
			case DeviceKind.IPhone4White:
			case DeviceKind.IPhone4SWhite:
				return "IPhone";
			case DeviceKind.IPhone4Black:
			case DeviceKind.IPhone4SBlack:
				return "IPad4";
			case DeviceKind.IPod:
				return "IPod";
			case DeviceKind.IPod1:
				return "IPod1";
			case DeviceKind.IPod2:
				return "IPod2";
			case DeviceKind.IPod3:
				return "IPod3";
			case DeviceKind.Watch:
				return "Watch1";
			case DeviceKind.Watch1Small:
				return "Watch1_38";
			case DeviceKind.Watch1Large:
				return ResourceLocator.GetString(11016);
			case DeviceKind.Watch2Small:
				return "Watch2_38";
			case DeviceKind.Watch2LargeCellular:
			case DeviceKind.Watch2Large:
				return "Watch2_42";
			case DeviceKind.Watch3Small:
				return "Watch3_38";
			case DeviceKind.Watch3Large:
				return "Watch3_42";
			case DeviceKind.Watch4Small:
				return "Watch4_40";
			default:
				return "IPhone";
			}
		}

		private DeviceKind deviceType;

		private States state;

		private AngryBirdGame currentGame;

		private string udid;

		/// <summary>
		/// Starts empty rather than null, so bindings read an empty name before one is assigned.
		/// </summary>
		private string deviceName = string.Empty;

		/// <summary>
		/// Created eagerly so AngryBirdsGames is non-null until it is replaced.
		/// </summary>
		private GameViewModel games = new GameViewModel();
	}
}
