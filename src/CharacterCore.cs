/*
 * Runs one person. Start files the character into Main.ch and Main.chcc at index no, then loops
 * forever, running the routine that state selects to its end before checking state again. calcPath
 * starts a walk that Update advances each frame toward goal, or toward goalPos when goal is null,
 * plus goalBias. The walk ends with isGoal on arrival or with isGoal2 after 20 seconds. The other
 * methods face people, log speech, play sounds and carry items for those routines.
 */
using UnityEngine;
using System.Collections;

namespace Yandere
{
	//Characterの状態ループ、移動、会話、アイテム
	public partial class Character : MonoBehaviour
	{
		public static int playerNo = -1;
		public int no, sex, state, money, goalNo, cafeState, cafeTargeted = -1, cafeType, isItemHave = -1;
		public float speed = 3.0f, hungry, emotion, power, hp, hpMax = 100;
		public bool newGoalTanomu, isGoal, isGoal2, isCrouch, isSitdown;
		public string cafeOrder = "";
		public GameObject goal, holdItem;
		public Vector3 goalPos, goalBias;
		public Main main;
		public Animator anim;
		AudioSource audioSource;
		bool isWalk;
		float pathTime;

		IEnumerator Start ()
		{
			main = FindObjectOfType<Main> ();
			anim = GetComponent<Animator> ();
			audioSource = GetComponent<AudioSource> ();
			// Pads the lists with null so that index no exists; a later character with the same no
			// overwrites the entry.
			while (Main.ch.Count <= no) {
				Main.ch.Add (null);
				Main.chcc.Add (null);
			}
			Main.ch [no] = gameObject;
			Main.chcc [no] = this;
			while (true) {
				if (state == 20) {
					yield return StartCoroutine (stateCafe ());
				} else if (state == 21) {
					yield return StartCoroutine (stateCafeMaid ());
				} else if (state == 30) {
					yield return StartCoroutine (stateHoliday ());
				} else {
					yield return null;	//0,40など: 待機
				}
			}
		}
		void calcPath ()
		{
			isGoal = isGoal2 = false;
			isWalk = true;
			pathTime = Time.time;
		}
		//まっすぐ歩く、20秒で着かなければあきらめる
		void Update ()
		{
			if (holdItem != null) {
				holdItem.transform.position = transform.position;
			}
			if (!isWalk) {
				return;
			}
			Vector3 d = (goal != null ? goal.transform.position : goalPos) + goalBias - transform.position;
			// At speed 3, speed4 1 and 0.05 s frames this is 0.15 per frame, so 6 units take 40
			// frames.
			float step = speed * Main.speed4 * Time.deltaTime;
			if (d.magnitude <= step) {
				transform.position += d;
				isWalk = false;
				isGoal = true;
			} else if (Time.time - pathTime > 20.0f) {
				isWalk = false;
				isGoal2 = true;
			} else {
				transform.position += d.normalized * step;
				transform.forward = d;
			}
			anim.SetFloat ("speed", isWalk ? speed : 0);
		}
		Vector3 getEscapePos (float d)
		{
			return transform.position - transform.forward * d;
		}
		void personalSpace ()
		{
			foreach (GameObject ob in Main.ch) {
				if (ob != null && ob != gameObject) {
					Vector3 d = transform.position - ob.transform.position;
					if (d.magnitude < 0.5f) {
						// Only this character moves, out to exactly 0.5 away: at distance 0.2 it
						// is pushed 0.3.
						transform.position += d.normalized * (0.5f - d.magnitude);
					}
				}
			}
		}
		void LookAtNow (int i)
		{
			LookAtNow (Main.ch [i]);
		}
		void LookAtNow (GameObject ob)
		{
			transform.forward = ob.transform.position - transform.position;
		}
		void showTalkText (string s)
		{
			// An empty string clears the text and logs nothing.
			if (s != "") {
				Debug.Log (name + ": " + s.Replace ("\n", " ").Replace ("  ", " "));
			}
		}
		void pointText (string s, Color color)
		{
			Debug.Log (name + " (" + s + ")");
		}
		void playSound (AudioClip clip)
		{
			audioSource.PlayOneShot (clip);
		}
		void EatOrDrinkSound ()
		{
			playSound (main.seEat);
		}
		void itemEquipRightHand (GameObject ob)
		{
			holdItem = ob;
			isItemHave = 0;	//右手
		}
		void ItemDrop ()
		{
			holdItem = null;	//足元に残る
			isItemHave = -1;
		}
		IEnumerator ItemDrop (bool withAnim)
		{
			if (withAnim) {
				anim.SetTrigger ("Drop");
				yield return new WaitForSeconds (0.5f);
			}
			ItemDrop ();
		}
		IEnumerator stateHeartAttack (int i)
		{
			LookAtNow (i);
			anim.SetTrigger ("Heart");
			if (Main.English) {
				showTalkText ("Get tastier!\nMoe moe kyun!");
			} else {
				showTalkText ("おいしくなあれ\n萌え萌えキュン!");
			}
			// At speed4 1 this waits 3 s; only the 2 s part scales with game speed.
			yield return new WaitForSeconds (1.0f + 2.0f / Main.speed4);
			showTalkText ("");
		}
	}
}
