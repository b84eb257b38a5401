/*
 * Builds scene objects in code: NewCafe resets the engine scene and adds the Main holder, and the
 * other helpers place chairs, dishes and people on the ground plane. Nothing here starts
 * behaviour, because a Character's Start runs only on the first frame of EnginePlayer.Run.
 */
using UnityEngine;

namespace Yandere
{
	//Unityのシーンの代わりにコードで組む (example とテストで使う)
	public static class Scene
	{
		public static Main NewCafe ()
		{
			// This must come first: every new GameObject joins the scene, so anything made before
			// it would be destroyed by the reset.
			EnginePlayer.NewScene ();
			Main main = new GameObject ("Main").AddComponent<Main> ();
			main.se11 = new AudioClip { name = "se11" };
			main.seEat = new AudioClip { name = "eat" };
			return main;
		}
		public static GameObject Chair (int type, float x, float z)
		{
			GameObject ob = Place (new GameObject ("chair"), x, z);
			ob.AddComponent<chair> ().type = type;
			return ob;
		}
		public static GameObject Dish (string name, float x, float z)
		{
			return Place (new GameObject (name), x, z);
		}
		public static Character Person (string name, int no, int state, int money, float hungry, float x, float z)
		{
			GameObject ob = Place (new GameObject (name), x, z);
			ob.AddComponent<Animator> ();
			ob.AddComponent<AudioSource> ();
			Character c = ob.AddComponent<Character> ();
			c.no = no;
			c.state = state;
			c.money = money;
			c.hungry = hungry;
			return c;
		}
		static GameObject Place (GameObject ob, float x, float z)
		{
			ob.transform.position = new Vector3 (x, 0, z);
			return ob;
		}
	}
}
