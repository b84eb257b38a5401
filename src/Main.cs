/*
 * Shared game state: the static character lists, language and speed outlive scene resets, while
 * each Main instance holds one scene's chairs, dishes and sound clips.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Yandere
{
	public class Main : MonoBehaviour
	{
		public static List<GameObject> ch = new List<GameObject> ();	//キャラ番号noごと(いなければnull)
		public static List<Character> chcc = new List<Character> ();
		public static bool English = true;
		public static float speed4 = 1.0f;	//ゲーム速度
		public GameObject[] CafeChair;
		public GameObject[] CafeFood;	//メイドカフェ
		public GameObject[] CafeFood2;	//ファストフード
		public AudioClip se11;	//レジ
		public AudioClip seEat;
	}
}
