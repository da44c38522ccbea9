/*
 * Rebuilds a PlayerInfoStoredData from a save file written by an earlier Flash build. The file is
 * read whole, inflated with Ionic.Zlib and deserialized from AMF into a key/value table, and each
 * recognised key is converted into its matching field. Unrecognised keys and null values are
 * ignored, and any field whose key is absent keeps the default of a new PlayerInfoStoredData. Enum
 * fields are restored by position in Enum.GetValues order, which GetMahjongDifficulty also
 * handles.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Mahjong;
using AMF;
using Ionic.Zlib;
using UnityEngine;

/**
 * Extends Singleton to load AMF data for migration of players from Flash to Android.
 */
public class MahjongAMFPrefs : Singleton<MahjongAMFPrefs>
{
    /// <summary>
    /// When true, Log writes every message to the Unity console, including the full hex dump of the
    /// save file.
    /// </summary>
    private static bool DEBUG = true;   

    /**
     * Loads the player's old data saved on the flash version.
     */
    public PlayerInfoStoredData LoadAMFData()
    {
        PlayerInfoStoredData info = new PlayerInfoStoredData();

        // Reads the old data saved in the flash version and loads it properly in the info object - a missing file is handled by the caller
        byte[] bytes = System.IO.File.ReadAllBytes("/data/data/air.com.lanlador.mahjong/com.lanlador.mahjong/Local Store/savegame.bin");
        Log("Hex Dump: " + BitConverter.ToString(bytes));
        // An empty file skips all parsing, so the caller receives a fresh PlayerInfoStoredData
        // with default values.
        if(bytes.Length > 0)
        {
            // Inflates the whole buffer at once; decompression errors are not caught here and
            // reach the caller.
            byte[] bytesUncompressed = DeflateStream.UncompressBuffer(bytes);
            AMFDeserializer amfDeserializer = new AMFDeserializer(new MemoryStream(bytesUncompressed));
            AMFObject parsedAMFObject = amfDeserializer.ReadAMFObjectFromByteArray();
                    
            // The AMF root must convert to a Hashtable; otherwise the cast throws
            // InvalidCastException.
            Hashtable auxTable = ((Hashtable)parsedAMFObject);
            foreach(object keyObject in auxTable.Keys)
            {
                string key = keyObject.ToString();

                object keyItem = auxTable[key];
                           
                Log("Translating key [" + key + "]");
				
				// Null entries are skipped, which leaves the matching field at its default.
				if(keyItem != null)
				{
	                // Assigns the values to the PlayerInfoStoredData object, converting the values for the game's code structure
	                if (key.Equals("musicOn"))
	                {
	                    // bool.Parse ignores case, so a stored value whose string form is True or
	                    // false is accepted; any other text throws FormatException.
	                    info.musicOn = bool.Parse(keyItem.ToString());
	                }
	                else if (key.Equals("tileId"))
	                {
	                    // The stored number is a position in the array returned by Enum.GetValues;
	                    // for example, 2 selects the third MahjongTile in it, and a position past
	                    // the end throws IndexOutOfRangeException.
	                    info.tileId = (MahjongTile)Enum.GetValues(typeof(MahjongTile)).GetValue(int.Parse(keyItem.ToString()));
	                }
	                else if (key.Equals("selectedDifficulty"))
	                {
	                    info.selectedDifficulty = GetMahjongDifficulty((int.Parse(keyItem.ToString())));
	                }
	                else if (key.Equals("autoThemeOn"))
	                {
	                    info.autoThemeOn = bool.Parse(keyItem.ToString());
	                }
	                else if (key.Equals("soundOn"))
	                {
	                    info.soundOn = bool.Parse(keyItem.ToString());
	                }
	                else if (key.Equals("firstTime"))
	                {
	                    info.firstTime = bool.Parse(keyItem.ToString());
	                }
	                else if (key.Equals("newFirstSeasonLevels"))
	                {
	                    Dictionary<MahjongDifficulty, bool> auxNewFirstSeasonLevels = new Dictionary<MahjongDifficulty, bool>();							
						// The value must be a Dictionary<object, object> whose keys are difficulty
						// positions as text, for example "0" for the first difficulty.
						Dictionary<object, object> auxLocalDGOD = ((Dictionary<object, object>)keyItem);	

						foreach(KeyValuePair<object, object> dgodPair in auxLocalDGOD)
	                    {
							string auxKeyString = dgodPair.Key.ToString();
							object auxObjectValue = dgodPair.Value;
							
							if(auxObjectValue != null)
							{
								Log("newFirstSeasonLevels Key [" + auxKeyString +"] - Value [" + auxObjectValue.ToString() + "]");
		                       // Dictionary.Add throws ArgumentException if two source keys parse
		                       // to the same position, such as "1" and "01".
		                       auxNewFirstSeasonLevels.Add(GetMahjongDifficulty(int.Parse(auxKeyString)), bool.Parse(auxObjectValue.ToString()));
							}
	                    }
	
	                    info.newFirstSeasonLevels = auxNewFirstSeasonLevels;
	                }
	                else if (key.Equals("levelStars"))
	                {
	                    Dictionary<MahjongDifficulty, List<int>> auxLevelStars = new Dictionary<MahjongDifficulty, List<int>>();
						Dictionary<object, object> auxLocalDGAI = ((Dictionary<object, object>)keyItem);

						foreach (KeyValuePair<object, object> dgaiPair in auxLocalDGAI)
	                    {											
							
							string auxKeyString = dgaiPair.Key.ToString();							
							
							// Each value must be an int array, or the cast throws; the list copies
							// the array's elements.
							List<int> auxIntList = new List<int>((int[])dgaiPair.Value);
							auxLevelStars.Add(GetMahjongDifficulty(int.Parse(auxKeyString)), auxIntList);
							
							Log("levelStars Key ["+ auxKeyString + "]");
	                        foreach (int auxValue in auxIntList)
	                        {
	                            Log("Value [" + auxValue + "]");
	                        }
	                    }
						
	                    info.levelStars = auxLevelStars;
	                }
	                else if (key.Equals("unlockedLevels"))
	                {	                
	                    Dictionary<MahjongDifficulty, int> auxUnlockedLevels = new Dictionary<MahjongDifficulty, int>();						
						Dictionary<object, object> auxLocalDGOD = ((Dictionary<object, object>)keyItem);
						
						foreach(KeyValuePair<object, object> dgodPair in auxLocalDGOD)
	                    {
							string auxKeyString = dgodPair.Key.ToString();
							object auxObjectValue = dgodPair.Value;
							
							if(auxObjectValue != null)
							{
								Log("unlockedLevels Key [" + auxKeyString +"] - Value [" + auxObjectValue.ToString() + "]");
	                        	auxUnlockedLevels.Add(GetMahjongDifficulty(int.Parse(auxKeyString)), int.Parse(auxObjectValue.ToString()));
							}
	                    }	                   
	
	                    info.unlockedLevels = auxUnlockedLevels;
	                }
	                else if (key.Equals("levelScore"))
	                {					
	                    Dictionary<MahjongDifficulty, List<double>> auxLevelScore = new Dictionary<MahjongDifficulty, List<double>>();						
						Dictionary<object, object> auxLocalDGAD = ((Dictionary<object, object>)keyItem);
						
						foreach(KeyValuePair<object, object> dgadPair in auxLocalDGAD)
	                    {							
							string auxKeyString = dgadPair.Key.ToString();							
						
							// Scores arrive as double arrays and stay doubles in the result.
							double[] auxDoubleArray = ((double[])dgadPair.Value);
	                        List<double> auxTempList = new List<double>(auxDoubleArray);
	                        auxLevelScore.Add(GetMahjongDifficulty(int.Parse(auxKeyString)), auxTempList);
	                        
							Log("levelScore Key [" + auxKeyString + "]");	                        
	                        // The int loop variable converts each double explicitly, so a stored
	                        // 1234.7 is logged as 1234 while the list keeps 1234.7.
	                        foreach (int auxValue in auxTempList)
	                        {
	                            Log("Value [" + auxValue + "]");
	                        }	                        
	                    }
						
	                    info.levelScore = auxLevelScore;
	                }
				}
            }
        }

        return info;
    }
	
	private MahjongDifficulty GetMahjongDifficulty(int index)
	{
        // Maps a stored position to a difficulty in Enum.GetValues order: index 0 gives the first
        // entry of that array, and an out-of-range index throws IndexOutOfRangeException.
        return (MahjongDifficulty)Enum.GetValues(typeof(MahjongDifficulty)).GetValue(index);
	}

    /**
	 * Make a debug log entry. If global variable DEBUG is set to true.
	 */
    private void Log(string msg)
    {
        if (DEBUG)
        {
            Debug.Log(msg);
        }            
    }    
}
