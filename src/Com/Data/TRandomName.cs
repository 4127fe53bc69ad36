/*
 * Builds player names from two word lists loaded as TRandomName records, and remembers every name
 * it hands out so that IsRandomLibName can later tell whether a name came from this generator.
 * Both lists are filled on first use and then kept, so records loaded afterwards are never picked
 * up.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Com.Data{
	public class TRandomName : TData<TRandomName> {
		public static readonly string fileName = "random_name";
		private static List<string> libList1  = null;
		private static List<string> libList2  = null;
		private static Dictionary<string, string> randomNameDic = new Dictionary<string, string>();
		public string lib1 {get;protected set;}
		public string lib2 {get;protected set;}

		private static List<string> GetLib1(){
			if(libList1 == null){
				libList1 = new List<string> ();
				foreach(TRandomName temp in data.Values){
					libList1.Add (temp.lib1);
				}
			}
			return libList1;
		}
		//从词库筛选随机名称
		public static void PrintValidName(){
			// Logs each first-list word that TFilter.IsLegalText rejects, so it prints the words
			// that fail the check.
			foreach(string name in GetLib1()){
				if(!TFilter.IsLegalText (name)){
					Debug.Log (name);
				}
			}
		}
		public static bool IsRandomLibName(string name){
			if(randomNameDic.ContainsKey (name)){
				return true;
			}
			return false;
		}

		private static List<string> GetLib2(){
			if(libList2 == null){
				libList2 = new List<string>();
				foreach(TRandomName temp in data.Values){
					libList2.Add (temp.lib2);
				}
			}
			return libList2;
		}
		//用敏感词库检查
		public static void CheckFilter(){
			string errStr = string.Empty;
			foreach(string str in GetLib1()){
				if(string.IsNullOrEmpty(str)){
					continue;
				}
				string error = TFilter.GetFilterWord (str);
				if (!string.IsNullOrEmpty (error)) {
					errStr += error + "\n";
				}
			}
			foreach(string str in GetLib2()){
				if(string.IsNullOrEmpty(str)){
					continue;
				}
				string error = TFilter.GetFilterWord (str);
				if (!string.IsNullOrEmpty (error)) {
					errStr += error + "\n";
				}
			}
			// This runs even when no word was flagged, and then only the header line is logged.
			Debug.LogError ("check random_name.xml\n" + errStr);
		}
		public static string GetRandomName(){
			// This is the fallback used when the needed lists are empty: a fixed prefix plus a
			// number from GetRandomInt(1000, 9999).
			string name = "编号_" + RandomUtils.GetRandomInt(1000, 9999);
			bool isRandom = RandomUtils.GetRandomBool ();

			List<string> list1 = GetLib1 ();
			List<string> list2 = GetLib2 ();

			int count = 0;
			int index = -1;
			// A random bool picks the shape of the name. It is either one first-list word alone,
			// or a first-list word followed by a second-list word, which needs both lists to be
			// non-empty.
			if(isRandom){
				count = list1.Count;
				if(count > 0){
					index = RandomUtils.GetRandomInt (0, count);
					name = list1 [index];
				}
			}else{
				int count2 = list2.Count;
				count = list1.Count;
				if (count > 0 && count2 > 0) {
					index = RandomUtils.GetRandomInt (0, count);
					string name1 = list1 [index];
					index = RandomUtils.GetRandomInt (0, count2);
					string name2 = list2 [index];
					name = name1 + name2;
				}
			}
			// The name is recorded even when the fallback was used, and a repeated name just
			// overwrites the same entry.
			randomNameDic [name] = name;
			return name;
		}
	}
}
