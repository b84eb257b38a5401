/*
 * xUnit tests of the cafe routines. Each test gets a new class instance, so the field initializer
 * rebuilds the scene and the constructor resets the language and the player. Cafe sets up one
 * chair, one dish per cafe list and customer no 2. Play captures everything Debug.Log writes while
 * the engine runs for the given time. Tests then check the captured lines and the characters'
 * final fields.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Yandere;

//シーンとゲーム時間は共有なので、テストは一つずつ新しいシーンで走る
public class CafeTests
{
	Main main = Scene.NewCafe ();
	GameObject seat;

	public CafeTests ()
	{
		Main.English = true;
		Character.playerNo = -1;
	}
	//一つの椅子と一つの料理、customer no 2
	Character Cafe (int type, string dish, int money = 1000, float hungry = 30)
	{
		main.CafeChair = new [] { seat = Scene.Chair (type, 0, 0) };
		// Only the list for the chosen cafe type holds the dish under test; type 1 with burger
		// leaves cake in CafeFood.
		main.CafeFood = new [] { Scene.Dish (type == 0 ? dish : "cake", 0, 8) };
		main.CafeFood2 = new [] { Scene.Dish (type == 1 ? dish : "cake", 0, 8) };
		return Scene.Person ("Customer", 2, 20, money, hungry, 0, -6);
	}
	static string Play (float seconds)
	{
		StringWriter log = new StringWriter ();
		System.Console.SetOut (log);
		EnginePlayer.Run (seconds);
		return log.ToString ();
	}

	[Fact]
	public void MaidServesTheOrderedDish ()
	{
		Character maid = Scene.Person ("Maid", 1, 21, 0, 0, 1, 3);
		Character c = Cafe (0, "cake");
		c.power = 80;
		c.hp = 90;
		string log = Play (60);
		Assert.Contains ("Maid: Welcome home, Mistress!", log);
		Assert.Contains ("Customer: I'd like the cake", log);
		Assert.Contains ("Maid: Get tastier! Moe moe kyun!", log);
		Assert.Contains ("Maid: Thank you for coming today.", log);
		Assert.True (c.anim.GetBool ("SitDown"));
		// The cake costs 150, so 1000 becomes 850. Hunger drops from 30 to 0, and power and hp
		// both end at 100.
		Assert.Equal ((850, 0f, 100f, 100f, 30f), (c.money, c.hungry, c.power, c.hp, c.emotion));
		Assert.Equal ((-1, 0, 5, 30), (seat.GetComponent<chair> ().reserveNo, c.state, c.cafeState, maid.money));
	}

	[Fact]
	public void ClerkServesFastFood ()
	{
		Character clerk = Scene.Person ("Clerk", 66, 21, 0, 0, 1, 3);
		Character c = Cafe (1, "burger", 1000, 60);
		string log = Play (60);
		Assert.Contains ("Customer: I'd like the burger", log);
		Assert.Contains ("Customer: Good", log);
		Assert.DoesNotContain ("Welcome", log);
		Assert.Equal ((850, 10f, 30), (c.money, c.hungry, clerk.money));
	}

	[Fact]
	public void MaidChargesThePlayer ()
	{
		Character maid = Scene.Person ("Maid", 1, 21, 0, 0, 1, 3);
		Character c = Cafe (0, "cake");
		// This is set before Play, since no behaviour runs until the engine does.
		Character.playerNo = 2;
		Play (40);
		Assert.Equal ((850, 3, 0, "cake"), (c.money, c.cafeState, maid.money, c.holdItem.name));
	}

	[Fact]
	public void HolidayMovesToState40 ()
	{
		Character c = Scene.Person ("Student", 3, 30, 0, 0, 0, 0);
		Play (0.1f);
		Assert.Equal (40, c.state);
	}

	[Theory]
	[InlineData (100, 30, 0, -1, "Customer: Not enough money")]	//お金がない
	[InlineData (1000, 5, 0, -1, "")]	//お腹が空いてない
	[InlineData (1000, 30, 0, 7, "")]	//空いた椅子がない
	[InlineData (1000, 30, 500, -1, "")]	//椅子に着けない
	public void CustomerGivesUp (int money, float hungry, float chairX, int reserved, string says)
	{
		Character c = Cafe (0, "cake", money, hungry);
		// The 500 row puts the chair beyond what 20 seconds of walking at 3 per second can reach,
		// and 7 is another character's reservation.
		seat.transform.position = new Vector3 (chairX, 0, 0);
		seat.GetComponent<chair> ().reserveNo = reserved;
		string log = Play (30);
		Assert.Contains (says, log);
		Assert.DoesNotContain ("Excuse me", log);
		Assert.Equal ((0, 0, reserved, money), (c.state, c.cafeState, seat.GetComponent<chair> ().reserveNo, c.money));
	}

	[Fact]
	public void WrongDishIsDroppedAsTray ()
	{
		Character c = Cafe (0, "cake");
		Play (15);
		GameObject wrong = new GameObject ("parfait");
		c.holdItem = wrong;
		string log = Play (10);
		Assert.Contains ("Customer: I don't think I ordered this.", log);
		Assert.Contains ("Customer: I'd like the cake", log);
		// The wrong dish is renamed tray and released, and the customer goes back to cafeState 2
		// without paying.
		Assert.Equal (("tray", null, 2, 1000), (wrong.name, c.holdItem, c.cafeState, c.money));
	}

	[Fact]
	public void JapaneseLinesAndBurgerNames ()
	{
		Main.English = false;
		Scene.Person ("Clerk", 66, 21, 0, 0, 1, 3);
		Cafe (1, "cheese_burger");
		string log = Play (40);
		Assert.Contains ("Customer: チーズバーガー を頂戴", log);
		Assert.Contains ("Clerk: お待たせしました", log);
		Assert.Contains ("Customer (-150円)", log);
		Assert.Contains ("Customer: おいしかった", log);
	}
}
