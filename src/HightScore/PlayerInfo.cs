/*
 * Keeps a fixed number of high-score entries in a static array and stores each one in PlayerPrefs
 * under per-slot keys. AddMemory builds a new array with the entry placed at the first slot whose
 * score it beats. Lower entries shift down and the last one drops off. It then saves every slot
 * and raises an event with the score. LoadTable rebuilds the array from stored keys, using
 * defaults for any missing key. SaveTable indexes every slot of table, so LoadTable or AddMemory
 * must have filled it first.
 */
using System;
using UnityEngine;

namespace HightScore
{
	public class PlayerInfo
	{
		public string name;
		public int score;
		public int level;
		public float timeInGame;
		public int topArcadeScore;
		public int topEndlessScore;
		
		public PlayerInfo () {
			this.name = "name";
			this.score = 0;
			this.level = 0;
			this.timeInGame = 0;
		}
	}
	public static class HeightScoreTable
	{
		public static PlayerInfo[] table;
		/// <summary>
		/// Sizes both the array and the range of stored slot indexes, item0 to item4 with the
		/// default of 5.
		/// </summary>
		public static int memoryCount = 5;
		
		public static void SaveTable () {
			for(int i=0;i<memoryCount;i++) {
				SaveTableItem(table[i],i);
			}
		}
		
		/// <summary>
		/// A null entry writes nothing, so older stored values for that slot stay in place. Time is
		/// cast to int, so 12.7 seconds is saved as 12.
		/// </summary>
		private static void SaveTableItem (PlayerInfo info, int index) {
			if (info == null) return;
			String n = "name";
			String key = String.Format("item{0}_{1}",index,n);
			PlayerPrefs.SetString(key,info.name);
			n = "score";
			key = String.Format("item{0}_{1}",index,n);
			PlayerPrefs.SetInt(key,info.score);
			n = "level";
			key = String.Format("item{0}_{1}",index,n);
			PlayerPrefs.SetInt(key,info.level);
			n = "time";
			key = String.Format("item{0}_{1}",index,n);
			PlayerPrefs.SetInt(key,(int)info.timeInGame);
		}
		
		/// <summary>
		/// Example: stored scores 50,40,30,20,10 and a new 35. Slots 0 and 1 copy 50 and 40. Slot 2
		/// takes 35. Slots 3 and 4 copy 30 and 20, and 10 is dropped. Empty slots count as score 0.
		/// </summary>
		public static void AddMemory (PlayerInfo memory) {
			if (table == null) {
				table = new PlayerInfo[memoryCount];
			}
			PlayerInfo[] newTable = new PlayerInfo[memoryCount];
			int x=0;
			bool ch = false;
			for(int i=0;i<memoryCount;i++) {
				PlayerInfo tMemory = table[x];
				if (tMemory == null) tMemory = new PlayerInfo();
				// The comparison is strict, so a tie goes below the stored entry. ch allows only
				// one insertion per call.
				if (tMemory.score < memory.score && !ch) {
					tMemory = new PlayerInfo();
					tMemory.name = memory.name;
					tMemory.level = memory.level;
					tMemory.score = memory.score;
					tMemory.timeInGame = memory.timeInGame;
					ch = true;
				} else {
					// x advances only when a stored entry is copied, so after the insertion each
					// later slot takes the entry one index back.
					x++;
				}
				newTable[i] = tMemory;
			}
			table = newTable;
			SaveTable();
			CEvent.Event("SubmitHighScoreToOF",memory.score);
		}
		
		/// <summary>
		/// Always allocates a new array, and every slot ends up non-null even with nothing stored.
		/// </summary>
		public static void LoadTable () {
			table = new PlayerInfo[memoryCount];
			for(int i=0;i<memoryCount;i++) {
				table[i] = LoadTableItem(i,new PlayerInfo());
			}
		}
		
		/// <summary>
		/// Each field is read on its own, so a slot with only some keys present gets defaults for
		/// the rest. Time is read back as an int.
		/// </summary>
		private static PlayerInfo LoadTableItem (int index, PlayerInfo defaultValue) {
			PlayerInfo inf = new PlayerInfo();
			String n = "name";
			String key = String.Format("item{0}_{1}",index,n);
			if (PlayerPrefs.HasKey(key)) {
				inf.name = PlayerPrefs.GetString(key);
			} else {
				inf.name = defaultValue.name;
			}
			n = "score";
			key = String.Format("item{0}_{1}",index,n);
			if (PlayerPrefs.HasKey(key)) {
				inf.score = PlayerPrefs.GetInt(key);
			} else {
				inf.score = defaultValue.score;
			}
			n = "level";
			key = String.Format("item{0}_{1}",index,n);
			if (PlayerPrefs.HasKey(key)) {
				inf.level = PlayerPrefs.GetInt(key);
			} else {
				inf.level = defaultValue.level;
			}
			n = "time";
			key = String.Format("item{0}_{1}",index,n);
			if (PlayerPrefs.HasKey(key)) {
				inf.timeInGame = PlayerPrefs.GetInt(key);
			} else {
				inf.timeInGame = defaultValue.timeInGame;
			}
			return inf;
		}
	}

}
