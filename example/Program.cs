//Unityエンジンの代わり: シーンをコードで組み、2分間フレームを回す。 引数 ja で日本語
using System;
using UnityEngine;
using Yandere;

// Any first argument other than ja, or no argument at all, gives English.
Main.English = args.Length == 0 || args [0] != "ja";
Main main = Scene.NewCafe ();
// Type 0 chairs at x 0 and 2 are for the maid cafe, and type 1 chairs at x 30 and 32 are for the
// fast-food counter.
main.CafeChair = new [] { Scene.Chair (0, 0, 0), Scene.Chair (0, 2, 0), Scene.Chair (1, 30, 0), Scene.Chair (1, 32, 0) };
main.CafeFood = Array.ConvertAll (new [] { "omelette_rice", "parfait", "cake" }, n => Scene.Dish (n, 1, 8));
main.CafeFood2 = Array.ConvertAll (new [] { "burger", "cheese_burger", "double_burger", "double_cheese_burger", "fish_burger" }, n => Scene.Dish (n, 31, 8));
Scene.Person ("Maid", 1, 21, 0, 0, 1, 4);
Scene.Person ("Clerk", 66, 21, 0, 0, 31, 4);
for (int n = 0; n < 4; n++) {
	// Customers take numbers 10 to 13, start 10 apart in x, and their sex alternates 0, 1, 0, 1.
	Scene.Person ("Customer" + n, 10 + n, 20, 1000, 60, n * 10, -8).sex = n % 2;
}
Scene.Person ("Poor", 20, 20, 100, 60, 15, -8);
Scene.Person ("Holiday", 30, 30, 0, 0, 15, 15);
EnginePlayer.Run (120);
// Main.chcc is indexed by character number, so unused numbers are null entries.
foreach (Character c in Main.chcc) {
	if (c != null) {
		Debug.Log (c.name + ": state " + c.state + ", money " + c.money + ", hungry " + c.hungry);
	}
}
