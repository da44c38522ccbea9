/*
 * Keeps one player's progress and settings in a JSON save file and serves them through
 * IPlayerInfo. The constructor asks the Android activity for storage paths and decides which save
 * file ends up in internal storage, moving or backing up any external copy. It then loads that
 * file or builds defaults, tops up the per-difficulty data and writes the result back. After that,
 * _info acts as a cache: loadInfoFromFile does nothing once it is set, so getters read memory and
 * every setter rewrites the whole file at once. Both constructor branches leave persistentDataPath
 * on the internal path.
 */
using UnityEngine;

using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;

namespace Mahjong {
    [System.Serializable]
    public class LocalFilePlayerInfo : Singleton<LocalFilePlayerInfo>, IPlayerInfo {

        static string TAG = "LocalFilePlayerInfo";

        /// <summary>
        /// Joined to a folder with "/" for every read and write, and also used to find the external
        /// copy.
        /// </summary>
        private const string SAVE_FILE = "savegamev2.bin";
		
		/// <summary>
		/// Null means nothing is loaded yet, which is the only state in which loadInfoFromFile
		/// reads the file; setting it back to null forces the next load to read from disk.
		/// </summary>
		private PlayerInfoStoredData _info = null;
		
		/// <summary>
		/// The constructor points this at one folder or the other while it inspects files, so it
		/// must be set before any load or save.
		/// </summary>
		private string persistentDataPath;
		
		/// <summary>
		/// Must finish before the properties are used, because their getters read _info without
		/// loading it. The activity is reached through JNI and must expose
		/// isExternalStorageReadable, getInternalStorageDataPath and getExternalStorageDataPath.
		/// </summary>
		public LocalFilePlayerInfo() {
			// Fetch external and internal storage paths
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			bool isExternalStorageReadable = currentActivity.Call<bool>("isExternalStorageReadable");
			// When external storage cannot be read, the save stays in the internal path.
			if (!isExternalStorageReadable) {
				// External storage is not useable at the moment - continue without checking and moving the savegame file
				persistentDataPath = currentActivity.Call<string>("getInternalStorageDataPath");
			} else {
				string externalStoragePath = currentActivity.Call<string>("getExternalStorageDataPath");
				string internalStoragePath = currentActivity.Call<string>("getInternalStorageDataPath");
	
				string internalSaveGameFilePath = internalStoragePath + "/" + SAVE_FILE;
				string externalSaveGameFilePath = externalStoragePath + "/" + SAVE_FILE;
	
				// When both copies exist, the one with more unlocked levels in total wins and ends
				// up at the internal path, and a tie keeps the internal copy. For example,
				// external 16 against internal 12 turns the internal file into savegamev2.bak and
				// moves the external file into its place; at 12 against 12 the external file
				// becomes the backup instead.
				if(File.Exists(externalSaveGameFilePath) && File.Exists(internalSaveGameFilePath)) {					
					GLog.d(TAG, "SAVE GAME FILE: both exists");
					
					// Check how many levels have been passed on each
					persistentDataPath = externalStoragePath;
					loadInfoFromFile();
					
					// loadInfoFromFile returns early while _info is set, so the external data is
					// stashed and cleared before the internal file can be read.
					PlayerInfoStoredData externalSavegameInfo = _info;
					_info = null;
					
					persistentDataPath = internalStoragePath;
					loadInfoFromFile();
					
					int unlockedLevelsInExternalSavegame = this.countUnlockedLevels(externalSavegameInfo);
					int unlockedLevelsInInternalSavegame = this.countUnlockedLevels(_info);

					GLog.d(TAG, "Unlocked levels - savegame file in internal storage: " + unlockedLevelsInInternalSavegame);
					GLog.d(TAG, "Unlocked levels - savegame file in external storage: " + unlockedLevelsInExternalSavegame);
					
					// If the external savegame has more unlocked levels, move it to internal
					// Otherwise move the external one to internal storage as a backup
					if(unlockedLevelsInExternalSavegame > unlockedLevelsInInternalSavegame) {
						// File.Move throws if the target already exists, so any old backup is
						// deleted first.
						if(File.Exists(internalStoragePath + "/savegamev2.bak")) {
							File.Delete(internalStoragePath + "/savegamev2.bak");
						}
						
						File.Move(internalSaveGameFilePath, internalStoragePath + "/savegamev2.bak");
						File.Move(externalSaveGameFilePath, internalSaveGameFilePath);
						GLog.d(TAG, "External savegame file choosen - moving it to internal storage");
					} else {
						if(File.Exists(internalStoragePath + "/savegamev2.bak")) {
							File.Delete(internalStoragePath + "/savegamev2.bak");
						}
						
						File.Move(externalSaveGameFilePath, internalStoragePath + "/savegamev2.bak");
						GLog.d(TAG, "Internal savegame file choosen - moving the file in external storage to internal as a backup");
					}
				} else if(File.Exists(externalSaveGameFilePath)) {
					// Move the savegame file from external to internal storage
					GLog.d(TAG, "SAVE GAME FILE: only external exists - moving it to internal storage");
					// With only the external copy present, it is moved so that later saves go to
					// internal storage.
					File.Move(externalSaveGameFilePath, internalSaveGameFilePath);
				} else if(File.Exists(internalStoragePath + "/" + SAVE_FILE)) {
					GLog.d(TAG, "SAVE GAME FILE: only internal exists, no actions needed");
				}
				else {
					GLog.d(TAG, "SAVE GAME FILE: no file was found");
				}				
				
				// Data read during the comparison is dropped, so the load below reads whichever
				// file now sits at the internal path.
				_info = null;
				
				persistentDataPath = internalStoragePath;			
			}
			
			loadInfoFromFile();
			
			if (_info == null) {
				// No save file was found: each of the six difficulties starts with 2 unlocked
				// levels. Setting tileId goes through the property, which already writes the file
				// once here.
				_info = new PlayerInfoStoredData();
				// 2 levels unlocked for each game (level 1 and level 2)
				_info.unlockedLevels.Add(MahjongDifficulty.EASY, 2);
				_info.unlockedLevels.Add(MahjongDifficulty.MEDIUM, 2);
				_info.unlockedLevels.Add(MahjongDifficulty.HARD, 2);
				_info.unlockedLevels.Add(MahjongDifficulty.FOOTBALL, 2);
				_info.unlockedLevels.Add(MahjongDifficulty.CASINO, 2);
				_info.unlockedLevels.Add(MahjongDifficulty.FRUITS, 2);
				_info.firstTime = true;
				tileId = MahjongTile.TILE_1;
			} else {
				// Any of the six difficulties that is missing or below 2 is raised to 2, so a save
				// with EASY at 1 loads as 2.
				this.updateUnlockedLevelsIfNeeded(MahjongDifficulty.EASY);
				this.updateUnlockedLevelsIfNeeded(MahjongDifficulty.MEDIUM);
				this.updateUnlockedLevelsIfNeeded(MahjongDifficulty.HARD);
				this.updateUnlockedLevelsIfNeeded(MahjongDifficulty.FOOTBALL);
				this.updateUnlockedLevelsIfNeeded(MahjongDifficulty.CASINO);
				this.updateUnlockedLevelsIfNeeded(MahjongDifficulty.FRUITS);				
			}
			
			// A save without this map gets one with every listed difficulty flagged true, and the
			// first-run flag is cleared. Otherwise the flags are reset to true only while
			// firstRunSinceInstallOrUpdate is set, and that flag is cleared so the reset runs
			// once.
			if(_info.newFirstSeasonLevels == null)
			{
				_info.firstRunSinceInstallOrUpdate = false;
				_info.newFirstSeasonLevels = new Dictionary<MahjongDifficulty, bool>();
				_info.newFirstSeasonLevels.Add(MahjongDifficulty.EASY, true);				
				_info.newFirstSeasonLevels.Add(MahjongDifficulty.MEDIUM, true);				
				_info.newFirstSeasonLevels.Add(MahjongDifficulty.HARD, true);				
				_info.newFirstSeasonLevels.Add(MahjongDifficulty.FOOTBALL, true);				
				_info.newFirstSeasonLevels.Add(MahjongDifficulty.CASINO, true);
				_info.newFirstSeasonLevels.Add(MahjongDifficulty.FRUITS, true);
			} 
			else if(_info.firstRunSinceInstallOrUpdate)
			{
				_info.firstRunSinceInstallOrUpdate = false;
				this.updateNewLevelsInfoIfNeeded(MahjongDifficulty.EASY);				
				this.updateNewLevelsInfoIfNeeded(MahjongDifficulty.MEDIUM);				
				this.updateNewLevelsInfoIfNeeded(MahjongDifficulty.HARD);				
				this.updateNewLevelsInfoIfNeeded(MahjongDifficulty.FOOTBALL);				
				this.updateNewLevelsInfoIfNeeded(MahjongDifficulty.CASINO);
				this.updateNewLevelsInfoIfNeeded(MahjongDifficulty.FRUITS);
			}
			
			// Saves unconditionally so that defaults, raised counts and cleared flags persist
			// before any getter runs.
			this.saveInfoToFile();
		}
        
        /// <summary>
        /// Sums the stored counts of the six difficulties and counts a missing one as 0; for
        /// example EASY 5, MEDIUM 3 and four others at 2 give 16. Needs info and its map to be
        /// non-null.
        /// </summary>
        private int countUnlockedLevels(PlayerInfoStoredData info) {
            int numLevels = 0;
            if (info.unlockedLevels.ContainsKey(MahjongDifficulty.EASY))
					numLevels += info.unlockedLevels[MahjongDifficulty.EASY];
			if (info.unlockedLevels.ContainsKey(MahjongDifficulty.MEDIUM))
					numLevels += info.unlockedLevels[MahjongDifficulty.MEDIUM];
			if (info.unlockedLevels.ContainsKey(MahjongDifficulty.HARD))
					numLevels += info.unlockedLevels[MahjongDifficulty.HARD];
			if (info.unlockedLevels.ContainsKey(MahjongDifficulty.CASINO))
					numLevels += info.unlockedLevels[MahjongDifficulty.CASINO];
			if (info.unlockedLevels.ContainsKey(MahjongDifficulty.FOOTBALL))
					numLevels += info.unlockedLevels[MahjongDifficulty.FOOTBALL];
			if (info.unlockedLevels.ContainsKey(MahjongDifficulty.FRUITS))
					numLevels += info.unlockedLevels[MahjongDifficulty.FRUITS];
            return numLevels;
        }
		
		/// <summary>
		/// Keeps a floor of 2: adds 2 when the key is missing, raises 0 or 1 to 2 and leaves higher
		/// values alone. Does not save.
		/// </summary>
		private void updateUnlockedLevelsIfNeeded(MahjongDifficulty difficulty)
		{
			int unlockedLevels;
			bool success = _info.unlockedLevels.TryGetValue(difficulty, out unlockedLevels);
			if(!success)
				_info.unlockedLevels.Add(difficulty, 2); // 2 levels unlocked by default
			else if(unlockedLevels < 2)
				_info.unlockedLevels[difficulty] = 2; // 2 levels unlocked by default (level 1 and level 2)
		}
		
		/// <summary>
		/// The flag ends up true either way; the lookup only chooses between Add and the indexer.
		/// </summary>
		private void updateNewLevelsInfoIfNeeded(MahjongDifficulty difficulty)
		{
			bool info;
			bool success = _info.newFirstSeasonLevels.TryGetValue(difficulty, out info);
			if(!success)
				_info.newFirstSeasonLevels.Add(difficulty, true);
			else
				_info.newFirstSeasonLevels[difficulty] = true;
		}
		
		/**
		 * Returns the last unlocked level
		 */
		public int getLastUnlockedLevel(MahjongDifficulty difficulty)
		{
			loadInfoFromFile();
			// A missing difficulty gets the default 2 in memory only; it reaches disk with the
			// next save.
			if (!_info.unlockedLevels.ContainsKey(difficulty))
				_info.unlockedLevels.Add(difficulty, 2);
			// Clamped to the provider's level count: 12 stored with 10 levels returns 10, and the
			// stored 12 stays unchanged.
			if (_info.unlockedLevels[difficulty] >  GameModels.LevelProvider.getNumLevels(difficulty))
				return GameModels.LevelProvider.getNumLevels(difficulty);
			return _info.unlockedLevels[difficulty];
		}
		
		/**
		 * Indicates the player had unlocked some new level
		 */
		public void setLevelUnlocked(MahjongDifficulty difficulty, int level)
		{
			loadInfoFromFile();
			GLog.d(TAG, "playerInfo - set level unlocked: " + level + ", difficulty: " + difficulty);
			// The difficulty must already have an entry or the indexer throws; the constructor
			// adds all six listed ones.
			int lastUnlockedLevel = _info.unlockedLevels[difficulty];
			// Only raises the count; an equal or lower level changes nothing and skips the save.
			if(level > lastUnlockedLevel)
			{
				_info.unlockedLevels[difficulty] = level;
				// getLevel is 1-based too, so this flags the level before, on a new level object that
				// nothing keeps. A level past the last one is stored but has no level object to unlock.
				if(level <= GameModels.LevelProvider.getNumLevels(difficulty))
				{
					GameModels.LevelProvider.getLevel(difficulty, level - 1).locked = false;
				}				
				saveInfoToFile();
			}			
		}
		
		public void setLevelScore(MahjongDifficulty difficulty, int level, double score)
		{
            loadInfoFromFile();
			List<double> diffScore;
			// TryGetValue leaves diffScore null when the key is missing, which starts a new list
			// for this difficulty.
			_info.levelScore.TryGetValue(difficulty, out diffScore);
			if(diffScore == null)
			{
				diffScore = new List<double>();
				_info.levelScore.Add(difficulty, diffScore);
			}
            
            // Scores sit at index level-1, so the list is padded with zeros to level entries. For
            // example, 2 entries and level 5 give five entries, and the score lands at index 4.
            // level must be 1 or more.
            if (diffScore.Count < level) {
                for(int i=diffScore.Count; i<level; i ++) {
                    diffScore.Add(0);
                }
            }
                                
			// Keeps the best score; a lower score still triggers a save.
			if(diffScore[level-1] < score)
			{
				diffScore[level-1] = score;
			}
            
            saveInfoToFile();
		}
		
		public double getLevelScore(MahjongDifficulty difficulty, int level)
		{
            loadInfoFromFile();
            
			List<double> diffScore;
			_info.levelScore.TryGetValue(difficulty, out diffScore);
			// Reading an unknown difficulty stores an empty list and writes the file.
			if(diffScore == null)
			{
				diffScore = new List<double>();
				_info.levelScore[difficulty] = diffScore;
                saveInfoToFile();
			}
            
            // Levels past the end of the list read as 0.
            if (diffScore.Count < level)
                return 0;
            
			return diffScore[level-1];
		}
		
		public void setLevelStars(MahjongDifficulty difficulty, int level, int stars)
		{
			loadInfoFromFile();

			List<int> diffStars;
			_info.levelStars.TryGetValue(difficulty, out diffStars);
			
GLog.d(TAG, "level: " + level + " stars: " + stars);
            
			if(diffStars == null)
			{
				diffStars = new List<int>();
				_info.levelStars.Add(difficulty, diffStars);
			}
            
            // Same padding as setLevelScore: level 3 on an empty list gives [0, 0, 0] before index
            // 2 is set, and the higher star count wins.
            if (diffStars.Count < level) {
                for(int i=diffStars.Count; i<level; i ++) {
                    diffStars.Add(0);
                }
            }
			
			if(diffStars[level-1] < stars)
			{
				diffStars[level-1] = stars;
			}
            
            saveInfoToFile();
		}
		
		public int getLevelStars(MahjongDifficulty difficulty, int level)
		{
            loadInfoFromFile();
            
			List<int> diffStars;
			_info.levelStars.TryGetValue(difficulty, out diffStars);
			if(diffStars == null)
			{
				diffStars = new List<int>();
				_info.levelStars[difficulty] = diffStars;
                saveInfoToFile();
			}

            if (diffStars.Count < level)
                return 0;
            
			return diffStars[level-1];
		}		
		
		public List<int> getDifficultyStars(MahjongDifficulty difficulty){
			loadInfoFromFile();
			
			List<int> diffStars;
			_info.levelStars.TryGetValue(difficulty, out diffStars);
			// One entry per provider level: stored values first, zeros after, and stored entries
			// past the level count dropped. With 3 stored and 5 levels the result is [a, b, c, 0,
			// 0]. With no stored list, the result is empty rather than zero-filled.
			int totalLevels = GameModels.LevelProvider.getNumLevels(difficulty);
			List<int> result = new List<int>(totalLevels);
			if(diffStars != null)
			{
				for(int i=0; i<totalLevels; i++)
				{
					if(diffStars.Count > i){
						result.Add(diffStars[i]);
					}
					else{
						result.Add(0);
					}
				}
			}
			return result;

		}

		public int getDifficultyStarCount(MahjongDifficulty difficulty){
			loadInfoFromFile();
			
			List<int> diffStars;
			_info.levelStars.TryGetValue(difficulty, out diffStars);
			int quantity = 0;
			if(diffStars != null)
			{
				// Sums every stored entry, including any past the provider's level count.
				for(int i=0; i<diffStars.Count; i++)
				{
					quantity += diffStars[i];
				}
			}
			return quantity;
			
		}
		
		public double getTotalScore(MahjongDifficulty difficulty){
			loadInfoFromFile();
			
			List<double> diffScore;
			_info.levelScore.TryGetValue(difficulty, out diffScore);
			
			double diffTotalScore = 0;
			if(diffScore != null){
				for(int i=0; i<diffScore.Count; i++){
					diffTotalScore += diffScore[i];
				}
			}
			return diffTotalScore;
		}
		
		public double getTotalScore(){
			// Walks every value of MahjongDifficulty; values with no stored list add 0.
			System.Array difficulties = System.Enum.GetValues(typeof(MahjongDifficulty));
			int length = difficulties.Length;
			double totalScore = 0;
			for(int i=0; i<length; i++)	{
				totalScore += this.getTotalScore((MahjongDifficulty)difficulties.GetValue(i));
			}
			return totalScore;
		}
		
		public int getTotalStars(){
			System.Array difficulties = System.Enum.GetValues(typeof(MahjongDifficulty));
			int length = difficulties.Length;
			int totalStars = 0;
			for(int i=0; i<length; i++)	{
				totalStars += this.getDifficultyStarCount((MahjongDifficulty)difficulties.GetValue(i));
			}
			return totalStars;
		}
				
		public bool getNewFirstSeasonLevels(MahjongDifficulty difficulty) {
			loadInfoFromFile();
			bool result;
			// A difficulty with no entry reads as false, the default that TryGetValue gives.
			_info.newFirstSeasonLevels.TryGetValue(difficulty, out result);
			return result;
		}
		
		public void setNewFirstSeasonLevels(MahjongDifficulty difficulty, bool value){
			loadInfoFromFile();
			// The indexer adds the key or overwrites it, then the whole file is written.
			_info.newFirstSeasonLevels[difficulty] = value;
			this.saveInfoToFile();
		}
        		
		/// <summary>
		/// The getter reads _info without loading it. The setter writes the whole file on each
		/// change, as do the settings below.
		/// </summary>
		public bool soundOn {
            get {                
				return _info.soundOn;
			}
			set {
				_info.soundOn = value;
				saveInfoToFile();
			}			
		}
        
        public bool musicOn {
			get {
				return _info.musicOn;
			}
			set {
				_info.musicOn = value;
				saveInfoToFile();
			}			
		}
		
		public bool autoThemeOn {
			get {
				return _info.autoThemeOn;
			}
			set {
				_info.autoThemeOn = value;
				saveInfoToFile();
			}

		}

		public MahjongTheme themeId {
			get {				
				return _info.themeId;
			}
			set {
				_info.themeId = value;
				saveInfoToFile();
			}

		}
		
		public MahjongTile tileId {
			get {
				return _info.tileId;
			}
			set {
				_info.tileId = value;
				saveInfoToFile();
			}

		}

		public MahjongDifficulty selectedDifficulty {
			get {				
				return _info.selectedDifficulty;
			}
			set {
				_info.selectedDifficulty = value;
				saveInfoToFile();
			}			
		}

		public bool firstTime {
			get {
				return _info.firstTime;
			}
			set {
				_info.firstTime = value;
				saveInfoToFile();
			}
		}

		public long lastUpdatePopupShown {
			get { 
				return _info.lastUpdatePopupShown;
			}
			set {
				_info.lastUpdatePopupShown = value;
				saveInfoToFile();
			}
		}

		public bool highlight {
			get {				
                return _info.highlightOn;
			}
			set {
                _info.highlightOn = value;
                saveInfoToFile();
			}
		}

		private void saveInfoToFile() {
			// Overwrites the file through File.CreateText. With default formatting, JsonConvert
			// writes the JSON on a single line.
			string data = JsonConvert.SerializeObject(_info);
			using (StreamWriter outfile = File.CreateText(persistentDataPath + "/" + SAVE_FILE))
			{
				outfile.Write(data);
			}
		}
        		  
		private void loadInfoFromFile() {
			// Once data is cached no read happens, so later changes to the file on disk are not
			// seen.
			if (_info != null) 
				return;
            // A missing file leaves _info null and creates no defaults.
            if (!File.Exists(persistentDataPath + "/" + SAVE_FILE))
                return;
            
			using (StreamReader inFile = File.OpenText(persistentDataPath + "/" + SAVE_FILE))
			{
				string data = string.Empty;
				string line = string.Empty;
				// Lines are joined without separators, so the single-line JSON written by
				// saveInfoToFile reads back unchanged.
				while((line = inFile.ReadLine()) != null)
				{
					data += line;
				}

				_info = JsonConvert.DeserializeObject<PlayerInfoStoredData>(data);
			}
		}
    }
}
