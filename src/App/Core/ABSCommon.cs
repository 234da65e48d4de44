using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using AMDeviceLib;
using System.Windows;
using System.Windows.Media.Imaging;
using Common.UI.Presenters;
using ExistingVersions = AngryBirdsScoreSaver.ABSCommon.ExistingVersions;

namespace App.Core
{
	/// <summary>
	/// Represents the list of games.
	/// </summary>
	public class GameViewModel : PropertyChangedClass
	{
		#region Member Variables
		
		/// <summary>
		/// List of games. 
		/// </summary>
		private ObservableList<AngryBirdGame> _collection;

		#endregion

		#region Public Constructor
		/// <summary>
		/// Gets the public constructor
		/// </summary>
		public GameViewModel()
		{
			// Created once and never replaced, so bindings to GameCollection stay attached to the
			// same list.
			_collection = new ObservableList<AngryBirdGame>();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the list of games
		/// </summary>
		public ObservableList<AngryBirdGame> GameCollection
		{
			get { return _collection; }
		}
		#endregion
	}

	/// <summary>
	/// Fixed file and folder names; DocumentsFolder names the folder under the user's documents
	/// where backups are made.
	/// </summary>
	public class StorageNames
	{
		// Organization Name.
		public const string CompanyFolder = "Dratedex";

		// Applciation Name.
		public const string AppFolder = "BirdsScore";

		// Angry Birds ScoreSaver Application Name.
		public const string DisplayAppName = "Birds' Score";

		// Document file folder path.
		public const string DocumentsFolder = "Documents";

		// Highscore file name.
		public const string HighScoresFile = "highscores.lua";

		// Settings file name.
		public const string SettingsLuaFile = "settings.lua";

		// Achievement file name.
		public const string AchievementsFile = "Achievements.xml";

		public const string ProgressFile = "Progress.dat";

        public const string SettingsXmlFile = "Settings.xml";
	}

	/// <summary>
	/// This class contains game informatiosn such as screenshot, game name, bundle id and last 
	/// backup path.
	/// </summary>
	public class DeviceAppData
	{
		#region Member Variables
		// Thumbnail Data
		private byte[] _thumbnailData;
		// Image Source
		private BitmapSource _thumbnailSource;
		// Game Manipulator
		private AppDataAccess _gameManipulator;

		/// <summary>
		/// Existing game version of this game.
		/// </summary>
		private ExistingVersions _version;

		// Bundle Id
		private string _bundleId;
		// Last Save path
		private string _lastSavePath;
		// Device UDID
		private string _udid;

		// Application reference
		private DeviceConnection _device;
		#endregion

		#region Constructor
		/// <summary>
		/// Public Constructor.
		/// </summary>
		public DeviceAppData()
		{
		}

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="bundleId"></param>
		/// <param name="version"></param>
		/// <param name="thumbnailData"></param>
		/// <param name="udid"></param>
		/// <param name="device"></param>
		public DeviceAppData(string bundleId, ExistingVersions version, byte[] thumbnailData, string udid, DeviceConnection device)
		{
			this.BundleId = bundleId;
			this.Version = version;
			this.UDID = udid;
			this.AMDevice = device;
			// Kept as raw bytes; decoding waits until Thumbnail is first read.
			this._thumbnailData = thumbnailData;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets/Sets the existing version of the game.
		/// </summary>
		public ExistingVersions Version
		{
			get { return _version; }
			set { _version = value; }
		}

		/// <summary>
		/// Gets or sets the bundleid of the vendor.
		/// </summary>
		public string BundleId
		{
			get { return _bundleId; }
			set { _bundleId = value; }
		}

		/// <summary>
		/// Gets the image source to be shown as a Bird's Score in Highscore image box.
		/// </summary>
		public BitmapSource Thumbnail
		{
			get
			{
				// Convert this array to  image source.
				if (_thumbnailSource == null)
				{
					// Decoded once and cached; RefreshThumbnail decodes the same bytes again.
					_thumbnailSource = GetImageSource();
				}

				return _thumbnailSource;
			}
		}

		/// <summary>
		/// Gets or sets the last updated save path to high score file.
		/// </summary>
		public string LastSavePath
		{
			get { return _lastSavePath; }
			set { _lastSavePath = value; }
		}
		/// <summary>
		/// Gets or sets the UDID of the device.
		/// </summary>
		public string UDID
		{
			get { return _udid; }
			set { _udid = value; }
		}

		/// <summary>
		/// Gets or sets the AMDevice.
		/// </summary>
		public DeviceConnection AMDevice
		{
			get { return _device; }
			// Only the constructor with arguments sets it; the device methods below need it.
			private set { _device = value; }
		}

		/// <summary>
		/// Gets the GameManipulator.
		/// </summary>
		private AppDataAccess GameManipulator
		{
			get
			{
				if (_gameManipulator == null)
				{
					// Built on first use from AMDevice, BundleId and Version; changing those
					// afterwards doesn't reach it.
					_gameManipulator = new AppDataAccess(AMDevice, BundleId, Version);
				}

				return _gameManipulator;
			}
		}
		#endregion

		#region Supporting Methods
		/// <summary>
		/// Gets the image source to be persisted in GameCollection list.
		/// </summary>
		/// <returns></returns>
		private BitmapSource GetImageSource()
		{
			// _thumbnailData must not be null, since MemoryStream throws on a null array;
			// Thumbnail needs the constructor with data.
			MemoryStream stream = new MemoryStream(_thumbnailData);
			BitmapImage src = new BitmapImage();
			src.BeginInit();
			src.StreamSource = stream;
			src.EndInit();
			return src;
		}

        /// <summary>
        /// Gets the image from the thumbnail data.
        /// </summary>
        public void RefreshThumbnail()
        {
            _thumbnailSource = GetImageSource();
        }
		#endregion

		#region Methods
		/// <summary>
		/// Gets the highscore from the device and replace this machines highscore file with this one.
		/// </summary>
		/// <returns></returns>
		public SaveResult LoadBackupAsync(string saveName)
		{
			// Runs LoadBackup on the device's thread and returns its result to this caller.
			return AMDevice.ExecuteMethodOnDeviceThread<SaveResult, string>(delegate(string name)
			{
				return LoadBackup(name);
			}, saveName);
		}

		/// <summary>
		/// Fetches the high score from the device in separate thread.
		/// </summary>
		/// <returns></returns>
		public SaveResult LoadBackup(string saveName)
		{
			// Wait for the device to respond.
			Thread.Sleep(1000);

			// Create the backup folder on this machine.
			string lastSavePath = CreateBackupFolder(saveName);

			// Update the LastSavePath file.
			LastSavePath = lastSavePath;

			// invalid LastSavePath
			if (string.IsNullOrEmpty(lastSavePath))
			{
				// LastSavePath was already overwritten above, so a failed folder creation leaves
				// it empty rather than at the previous backup.
				return new SaveResult { Success = false };
			}

			return GameManipulator.LoadBackupAsync(lastSavePath);
		}

		/// <summary>
		/// Saves the highscore to the device
		/// </summary>
		/// <param name="highscoreFilePath"></param>
		/// <param name="highscoreData"></param>
		/// <returns></returns>
		public bool ExportBackupAsync(string highscoreFilePath, SaveOptions highscoreData)
		{
			// Same pattern: ExportBackup runs on the device's thread and its result comes back
			// here.
			return AMDevice.ExecuteMethodOnDeviceThread<bool, string, SaveOptions>(delegate(string path, SaveOptions data)
			{
				return ExportBackup(path, data);
			}, highscoreFilePath, highscoreData);
		}

		/// <summary>
		/// Saves the high score file to the device in separate thread.
		/// </summary>
		/// <param name="highscoreFilePath"></param>
		/// <param name="highscoreData"></param>
		/// <returns></returns>
		public bool ExportBackup(string highscoreFilePath, SaveOptions highscoreData)
		{
			// Wait for the device to respond.
			Thread.Sleep(1000);

			// Every device call here pays the one-second wait first, so each export takes at least
			// a second.
			return GameManipulator.SaveBackup(highscoreFilePath, highscoreData);
		}

		/// <summary>
		/// Resets the game to it primary state.
		/// </summary>
        public bool DeleteBackupAsync(string highscoreFilePath)
		{
			// Runs DeleteBackup on the device's thread, returning its result.
			return AMDevice.ExecuteMethodOnDeviceThread<bool, string>(delegate(string path)
			{
				return DeleteBackup(path);
			}, highscoreFilePath);
		}

		/// <summary>
		/// Reset's the game in separate thread.
		/// </summary>
		/// <param name="highscoreFilePath"></param>
		/// <returns></returns>
	    public bool DeleteBackup(string highscoreFilePath)
		{
			// Wait for the device to respond.
			Thread.Sleep(1000);

            return GameManipulator.DeleteBackupAsync(highscoreFilePath);
		}


		/// <summary>
		/// Creates the folder of a new backup on this machine.
		/// </summary>
		/// <returns>The folder, or empty if it could not be created.</returns>
		private string CreateBackupFolder(string saveName)
		{
			// Application Documents path.
			string documentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			// Documents path within the user's documents folder.
			documentPath += Path.DirectorySeparatorChar + StorageNames.DocumentsFolder;

			// Verify if the document path already created on the machine.
			if (CreateDirectory(documentPath))
			{
				// Device path within Documents Folder, named after the device UDID.
				documentPath += Path.DirectorySeparatorChar + AMDevice.DeviceUniqueIdentifier;

				// Nested levels are created in turn, each only if the previous one exists; any
				// failure returns empty.
				if (CreateDirectory(documentPath))
				{
					// Game version path within the device folder.
					documentPath += Path.DirectorySeparatorChar + Version.ToString();

					if (!CreateDirectory(documentPath))
					{
						return string.Empty;
					}

					// Current Backup Id for this transaction.
					documentPath += Path.DirectorySeparatorChar + string.Format("DrateDex_{0}_{1}", saveName, DateTime.Now.ToString(SaveFileLocator.DateFormat, System.Globalization.CultureInfo.InvariantCulture));

					// Create directory with the back id.
					if (!CreateDirectory(documentPath))
					{
						// An existing folder counts as created, so two backups with the same name
						// and time text share one folder.
						return string.Empty;
					}
				}
				else
				{
					return string.Empty;
				}
			}
			else
			{
				return string.Empty;
			}

			// For UDID abc123, version AngryBirdsRio and save name Mine:
			// <documents>\Documents\abc123\AngryBirdsRio\<prefix>_Mine_<time>, the time written in
			// the invariant culture.
			return documentPath;
		}

		/// <summary>
		/// Creates the directory to save the information within the sub directory.
		/// </summary>
		/// <param name="path"></param>
		/// <returns>true if successfully created.</returns>
		private bool CreateDirectory(string path)
		{
			// An existing folder is success without any attempt to create it.
			if (!Directory.Exists(path))
			{
				try
				{
					Directory.CreateDirectory(path);
				}
				catch
				{
					// Any failure, such as access denied or bad path characters, becomes false
					// instead of an exception.
					return false;
				}
			}

			return true;
		}
		#endregion
	}
}
