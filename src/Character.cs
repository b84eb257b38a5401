/*
 * Runs café behaviour as coroutines: stateCafeMaid drives a maid, stateCafe drives a seated
 * customer, and stateHoliday only switches state. Maid and customer coordinate only through fields
 * of the shared Main.chcc entries: cafeState (1 heading to or at a chair, 2 waiting for food, 3
 * served, 4 leaving, 5 seen off, 0 reset), cafeOrder, cafeTargeted (number of the maid holding the
 * order, -1 when free) and holdItem. The customer reserves a chair, publishes an order and sets
 * state 2. A maid claims the order, fetches a matching prefab and hands it over, and the customer
 * compares the item name with the order before paying. Each movement step sets goal or goalPos,
 * calls calcPath, then polls isGoal (arrived) or isGoal2 (could not reach).
 */
using UnityEngine;
using System.Collections;

namespace Yandere
{
	public partial class Character : MonoBehaviour
	{
		/// <summary>
		/// Maid loop: walk to a chair that suits this maid, then poll every character every 0.2 s
		/// to greet arrivals, see off leavers and serve pending orders. A maid whose no is below 66
		/// uses chair type 0 and CafeFood; no 66 uses chair type 1 and CafeFood2.
		/// </summary>
		IEnumerator stateCafeMaid()
		{
			yield return new WaitForSeconds (2.0f);
			showTalkText ("");
			speed = Random.Range (2.5f, 3.5f);
			while (true) {
				while (true) {
					// Draws random chairs until one has the chair type this maid serves; other
					// chairs are redrawn.
					int cno = Random.Range (0, main.CafeChair.Length);
					goal = main.CafeChair [cno];
					if (no < 66 && goal.GetComponent<chair> ().type == 0) {
						break; 
					} else if (no == 66 && goal.GetComponent<chair> ().type == 1) {
						break;
					}
				}
				goalNo = -1;
				// Biases the path end toward a point 1.5 units away from the current position, as
				// returned by getEscapePos.
				goalBias = getEscapePos (1.5f) - transform.position;
				calcPath ();
				isGoal = isGoal2 = false;
				while (!isGoal && !isGoal2) {
					yield return null;
				}
				// Arriving ends the search; if isGoal2 is set instead, the outer loop draws a new
				// chair and tries again.
				if (isGoal) {
					break;
				}

				yield return null;
			}
			// Takes on the chair's facing so the maid stands in the same orientation as the chair.
			transform.rotation = goal.transform.rotation;
			personalSpace ();
			while (true) {
				yield return new WaitForSeconds (0.2f);
				// Main.ch and Main.chcc are indexed in parallel, so i names the same character in
				// both lists.
				for (int i = 0; i < Main.ch.Count; i++) {
					isGoal = true;
					if (Main.ch [i] == null) {
						continue;
					}
					//入口近くに来た時にあいさつ
					if (no < 66) {
						// Greets anyone in state 1 within 5 units. The state is not advanced here,
						// so a customer who stays close can be greeted again on a later pass.
						if (Main.chcc [i].cafeState == 1) {
							float dist = Vector3.Distance (Main.ch [i].transform.position, transform.position);
							if (dist <= 5.0f) {
								//あいさつ
								if (Main.English) {
									if (Main.chcc [i].sex == 0) {
										showTalkText ("Welcome home, Mistress!");
									} else {
										showTalkText ("Welcome home, Master!");
									}
								} else {
									if (Main.chcc [i].sex == 0) {
										showTalkText ("お帰りなさいませ\nお嬢様");
									} else {
										showTalkText ("お帰りなさいませ\nご主人様");
									}
								}
								LookAtNow (i);
								anim.SetTrigger ("Greet");
								Main.chcc [i].cafeState = 1;	//念のため
								// Delays are written as 1 + k / Main.speed4, so a higher game
								// speed shortens them: with speed4 = 2 this wait is 1 + 2/2 = 2 s.
								yield return new WaitForSeconds (1.0f + 2.0f / Main.speed4);
								showTalkText ("");
							}
						}
						//退出あいさつ
						if (Main.chcc [i].cafeState == 4) {
							float dist = Vector3.Distance (Main.ch [i].transform.position, transform.position);
							// Sees off a leaving customer between 1 and 5 units away, then sets
							// state 5 so the farewell happens only once.
							if (dist >= 1.0f && dist <= 5.0f) {
								//あいさつ
								if (Main.English) {
									showTalkText ("Thank you \nfor\n coming today.");
								} else {
									showTalkText ("行って\nらっしゃいませ!");
								}
								LookAtNow (i);
								anim.SetTrigger ("Greet");
								Main.chcc [i].cafeState = 5;	//終了
								yield return new WaitForSeconds (1.0f + 3.0f / Main.speed4);
								showTalkText ("");
							}
						}
					}
					//自分のレベルにあうstate
					if ((no < 66 && Main.chcc [i].cafeType == 0) || (no == 66 && Main.chcc [i].cafeType == 1)) {

						//注文を聞く
						if (Main.chcc [i].cafeOrder != "" && Main.chcc [i].cafeTargeted == -1 && Main.chcc [i].cafeState == 2) {
							// Claims the order so that other maids see cafeTargeted != -1 and skip
							// this customer.
							Main.chcc [i].cafeTargeted = no;
							while (true) {
								goal = null;
								goalPos = Main.ch [i].transform.position;
								// Ends the path in front of the customer by biasing it along their
								// forward direction.
								goalBias = Main.ch [i].transform.forward;
								calcPath ();
								isGoal = isGoal2 = false;
								while (!isGoal && !isGoal2) {
									// Any change away from state 2 means the order was cancelled
									// or finished elsewhere, so the maid stops walking.
									if (Main.chcc [i].cafeState != 2) {
										break;	//キャンセルされたようだ
									}
									yield return new WaitForSeconds (0.1f);
								}
								if (Main.chcc [i].cafeState != 2) {
									break;
								}
								if (isGoal && !isGoal2) {
									break;
								}
								// The maid only gets here when the path gave up (isGoal2), so she
								// waits before routing to the customer again.
								yield return new WaitForSeconds (1.0f + 1.0f / Main.speed4);
							}
							if (Main.chcc [i].cafeState != 2) {
								// Releases the claim only if it is still this maid's, so a claim
								// taken by another maid is left alone.
								if (Main.chcc [i].cafeTargeted == no) {
									Main.chcc [i].cafeTargeted = -1;	//自分がロックしていたら解除
								}
								isGoal = true;	//強制OK
							} else {
								personalSpace ();
								if (Main.English) {
									showTalkText ("Are you ready\n to order?");
								} else {
									showTalkText ("オーダーを\nお聞きします");
								}
								LookAtNow (i);
								yield return new WaitForSeconds (1.0f + 2.0f / Main.speed4);
								if (Main.English) {
									showTalkText (Main.chcc [i].cafeOrder + "\nSure");
								} else {
									showTalkText (Main.chcc [i].cafeOrder + "\nですね");
								}
								yield return new WaitForSeconds (1.0f + 1.0f / Main.speed4);
								if (Main.English) {
									showTalkText ("I’ll be \nright back\n with it");
								} else {
									showTalkText ("少々\nお待ちください");
								}
								anim.SetTrigger ("Greet");
								yield return new WaitForSeconds (1.0f + 1.0f / Main.speed4);
								showTalkText ("");
								//キッチンに取りに行く
								int FoodCount = main.CafeFood.Length;
								// Chooses the menu length to match this maid's list. The name
								// comparison below uses the same list.
								if (no == 66) {
									FoodCount = main.CafeFood2.Length;
								}
								for (int fNo = 0; fNo < FoodCount; fNo++) {
									//注文キャンセルされていたらループ抜ける
									if (Main.chcc [i].cafeState == 0) {
										break;
									}
									// Finds the menu entry whose object name equals the ordered
									// name; it is also the kitchen spot the maid walks to.
									if ((no < 66 && main.CafeFood [fNo].name == Main.chcc [i].cafeOrder) || (no == 66 && main.CafeFood2 [fNo].name == Main.chcc [i].cafeOrder)) {
										while (true) {
											if (no < 66) {
												goal = main.CafeFood [fNo];
											} else {
												goal = main.CafeFood2 [fNo];
											}
											calcPath ();
											isGoal = isGoal2 = false;
											while (!isGoal && !isGoal2) {
												// An empty cafeOrder or a state other than 2 both
												// count as cancellation, checked while walking,
												// after the walk and after the retry loop.
												if (Main.chcc [i].cafeOrder == "") {
													break;	//キャンセルされたぽっ
												}
												if (Main.chcc [i].cafeState != 2) {
													break;	//キャンセルされたようだ
												}
												yield return new WaitForSeconds (0.1f);
											}
											if (Main.chcc [i].cafeOrder == "") {
												break;	//キャンセルされたぽっ
											}
											if (Main.chcc [i].cafeState != 2) {
												break;	//キャンセルされたようだ
											}
											if (isGoal && !isGoal2) {
												break;
											}
										}
										if (Main.chcc [i].cafeOrder == "") {
											break;	//キャンセルされたぽっ
										}
										if (Main.chcc [i].cafeState != 2) {
											break;	//キャンセルされたようだ
										}
										// Snaps the maid exactly onto the food object before
										// taking it.
										transform.position = goal.transform.position;
										LookAtNow (goal);
										//取る
										GameObject ob;
										if (no < 66) {
											// Loads the prefab named after the food from the foods
											// or fastFood resource folder. A failed load ends
											// serving this order.
											ob = Instantiate (Resources.Load ("foods/" + main.CafeFood [fNo].name)) as GameObject;
										} else {
											ob = Instantiate (Resources.Load ("fastFood/" + main.CafeFood2 [fNo].name)) as GameObject;
										}
										if (ob == null) {
											break;
										}
										// Strips the "(Clone)" suffix so the item name equals
										// cafeOrder, which is the name the customer checks in
										// stateCafe.
										ob.name = ob.name.Replace ("(Clone)", "");
										holdItem = ob;
										itemEquipRightHand (holdItem);
										yield return new WaitForSeconds (1.0f / Main.speed4);
										//持って帰る
										while (true) {
											goal = null;
											goalPos = Main.ch [i].transform.position;
											goalBias = Main.ch [i].transform.forward;
											calcPath ();
											isGoal = isGoal2 = false;
											while (!isGoal && !isGoal2) {
												if (Main.chcc [i].cafeOrder == "") {
													break;	//キャンセルされたぽっ
												}
												if (Main.chcc [i].cafeState != 2) {
													break;	//キャンセルされたようだ
												}
												yield return new WaitForSeconds (0.1f);
											}
											if (Main.chcc [i].cafeOrder == "") {
												break;	//キャンセルされたぽっ
											}
											if (Main.chcc [i].cafeState != 2) {
												break;	//キャンセルされたようだ
											}
											if (isGoal && !isGoal2) {
												break;
											}
											// Pause before retrying when the walk back to the
											// customer gave up.
											yield return new WaitForSeconds (1.0f / Main.speed4);
										}
										// On cancellation the carried item is destroyed so the
										// maid does not keep holding it.
										if (Main.chcc [i].cafeOrder == "" || Main.chcc [i].cafeState != 2) {
											//キャンセルされた
											//item捨ててとりあえず終了
											Object.Destroy (holdItem);
											holdItem = null;
											isItemHave = -1;
											break;
										}
										//渡す
										if (Main.English) {
											showTalkText ("Here’s \nyour order");
										} else {
											showTalkText ("お待たせしました");
										}
										LookAtNow (i);
										anim.SetTrigger ("Greet");
										yield return new WaitForSeconds (1.0f + 1.0f / Main.speed4);
										// Hands over only into an empty hand. Otherwise the new
										// item is destroyed and the customer is left as they were.
										if (Main.chcc [i].holdItem == null) {
											//チャイルド(皿)の類がない場合
											Main.chcc [i].holdItem = holdItem;
											Main.chcc [i].isItemHave = isItemHave;
											Main.chcc [i].itemEquipRightHand (Main.chcc [i].holdItem);
											//お金
											if (i == playerNo) {
												if (Main.English) {
													Main.chcc [i].pointText ("-$1.5", Color.red);
												} else {
													Main.chcc [i].pointText ("-150円", Color.red);
												}
												Main.chcc [i].money -= 150;
												Main.chcc [i].cafeOrder = "";
												playSound (main.se11);
												Main.chcc [i].cafeState = 3;
												//「ありがとう」
												if (Main.English) {
													Main.chcc [i].showTalkText ("Thanks");
												} else {
													Main.chcc [i].showTalkText ("ありがとう");
												}
												Main.chcc [i].anim.SetTrigger ("Greet");
											} else {
												money += 30;
											}
										} else {
											//そうでなければitemは捨てる
											Object.Destroy (holdItem);
										}
										// The reference now belongs to the customer or was
										// destroyed, so the maid drops it without destroying it
										// again.
										holdItem = null;
										isItemHave = -1;
										//帰ってくる
										goal = null;
										// Walks 0.6 units away to clear the table, waiting until
										// she arrives or the customer's state drops to 0.
										goalPos = getEscapePos (0.6f);
										calcPath ();
										isGoal = isGoal2 = false;
										while (!isGoal) {
											if (Main.chcc [i].cafeState == 0) {
												break;	//キャンセルされたぽっ
											}
											yield return null;
										}
										if (Main.chcc [i].cafeState == 0) {
											break;	//キャンセルされたぽっ
										}
										LookAtNow (i);
										if (no < 66) {
											// Maids with no below 66 run stateHeartAttack for this
											// customer before resuming the poll loop.
											yield return StartCoroutine (stateHeartAttack (i));
										}
										// Only one menu entry can match the order, so the food
										// search stops after serving.
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Customer loop: requires money of at least 150 and hungry of at least 10, reserves a free
		/// chair, orders, waits for a maid and eats, resetting the café fields on every exit path.
		/// </summary>
		IEnumerator stateCafe()
		{
			if (money < 150) {
				if (Main.English) {
					showTalkText ("Not enough money");
				} else {
					showTalkText ("お金がない");
				}
				state = 0;
				newGoalTanomu = true;
				yield break;
			}
			if (hungry < 10.0f) {
				//食事にいかない
				state = 0;
				newGoalTanomu = true;
				yield break;
			}
			yield return new WaitForSeconds (2.0f);
			showTalkText ("");
			// Clears leftovers from a previous visit so no maid reacts to a stale order or claim.
			cafeOrder = "";	//ちゃんと初期化
			cafeState = 0;
			cafeTargeted = -1;
			speed = Random.Range (2.5f, 3.5f);
			//椅子を探して座る
			chair myChair = null;
			// Tries up to 100 random chairs looking for one with reserveNo -1. If the last one
			// drawn is still reserved, the visit is abandoned.
			for (int j = 0; j < 100; j++) {
				//とりあえずランダムで
				goal = main.CafeChair [Random.Range (0, main.CafeChair.Length)];
				myChair = goal.GetComponent<chair> ();
				if (myChair.reserveNo == -1) {
					break;
				}
			}
			if (myChair.reserveNo != -1) {
				state = 0;
				newGoalTanomu = true;

				cafeState = 0;
				cafeOrder = "";
				cafeTargeted = -1;
				yield break;
			}
			myChair.reserveNo = no;
			// State 1 lets maids greet this customer as they approach, and the chair type chooses
			// which maid and menu serve them.
			cafeState = 1;
			cafeType = myChair.type;
			calcPath ();
			isGoal = isGoal2 = false;
			while (!isGoal) {
				yield return null;
				// isGoal2 means the chair cannot be reached, so the reservation is released.
				if (isGoal2) {
					//ゴールできないどうしようorz
					state = 0;
					newGoalTanomu = true;
					myChair.reserveNo = -1;

					cafeState = 0;
					cafeOrder = "";
					cafeTargeted = -1;
					yield break;
				}
			}
			if (goal == null) {
				anim.SetBool ("SitDown", false);
				state = 0;
				newGoalTanomu = true;
				myChair.reserveNo = -1;

				cafeState = 0;
				cafeOrder = "";
				cafeType = myChair.type;
				cafeTargeted = -1;
				yield break;
			}
			// If another character now holds the chair's reservation, this visit ends without
			// sitting.
			if (myChair != null && myChair.reserveNo != no) {
				myChair.reserveNo = -1;
				cafeState = 0;
				cafeOrder = "";
				cafeTargeted = -1;
				anim.SetBool ("SitDown", false);
				yield break;
			}
			if (holdItem != null) {
				ItemDrop ();
			}
			transform.position = goal.transform.position;
			transform.rotation = goal.transform.rotation;
			anim.SetBool ("SitDown", true);
			anim.SetFloat ("speed", 0);
			anim.SetBool ("Crouch", false);
			isCrouch = false;
			isSitdown = true;
			// Characters with sex 1 are set 0.2 units back along their forward direction to adjust
			// the seated pose.
			if (sex == 1) {
				//座る位置微調整
				transform.position = goal.transform.position - transform.forward * 0.2f;
			}
			if (Main.English) {
				showTalkText ("Excuse me");
			} else {
				showTalkText ("注文お願いします");
			}
			yield return new WaitForSeconds (1.0f + 2.0f / Main.speed4);
			// Picks a random dish from the menu matching the chair type; its object name becomes
			// the order.
			if (cafeType == 0) {
				int f = Random.Range (0, main.CafeFood.Length);
				cafeOrder = main.CafeFood [f].name;
			} else {
				int f = Random.Range (0, main.CafeFood2.Length);
				cafeOrder = main.CafeFood2 [f].name;
			}
			while (true) {
				string cafeOrderText = cafeOrder;
				if (!Main.English) {
					// Japanese display names exist only for these five burger names; any other
					// order is shown by its raw object name.
					if (cafeOrder == "burger") {
						cafeOrderText = "バーガー";
					} else if (cafeOrder == "cheese_burger") {
						cafeOrderText = "チーズバーガー";
					} else if (cafeOrder == "double_burger") {
						cafeOrderText = "ダブルバーガー";
					} else if (cafeOrder == "double_cheese_burger") {
						cafeOrderText = "ダブルチーズ\nバーガー";
					} else if (cafeOrder == "fish_burger") {
						cafeOrderText = "フィッシュ\nバーガー";
					}
				}
				if (Main.English) {
					showTalkText ("I'd like\n the " + cafeOrder);
				} else {
					showTalkText (cafeOrderText + "\nを頂戴");
				}
				// State 2, together with a non-empty cafeOrder and cafeTargeted -1, is what lets a
				// maid claim the order.
				cafeState = 2;
				//メイドが持ってくるまで待つ
				while (true) {
					yield return null;
					// A maid delivers by assigning this character's holdItem, so a non-null value
					// means food has arrived.
					if (holdItem != null) {
						break;
					}
				}
				if (cafeState != 2) {
					break;	//強制終了
				}
				// The served item must match the order by name. Only then does the customer pay
				// 150 and mark state 3.
				if (holdItem && holdItem.name == cafeOrder) {
					//「ありがとう」
					cafeOrder = "";
					cafeState = 3;
					if (Main.English) {
						pointText ("-$1.5", Color.red);
					} else {
						pointText ("-150円", Color.red);
					}
					money -= 150;
					playSound (main.se11);
					if (Main.English) {
						showTalkText ("Thanks");
					} else {
						showTalkText ("ありがとう");
					}
					anim.SetTrigger ("Greet");
					yield return new WaitForSeconds (2.0f);
					anim.SetTrigger ("Eat");
					yield return new WaitForSeconds (2.0f);
					EatOrDrinkSound ();
					yield return new WaitForSeconds (4.0f);
					//item消滅
					Object.Destroy (holdItem);
					holdItem = null;
					isItemHave = -1;
					yield return new WaitForSeconds (1.0f);
					if (Main.English) {
						showTalkText ("Good");
					} else {
						showTalkText ("おいしかった");
					}
					emotion += 30;
					// Eating trades hunger for stats: hungry drops by 50 but not below 0, power
					// and hp rise by 30 capped at 100 and hpMax, e.g. hungry 35 becomes 0.
					hungry -= 50;
					if (hungry < 0) {
						hungry = 0;
					}
					pointText ("-50hungry", Color.white);
					power += 30;
					if (power > 100) {
						power = 100;
					}
					hp += 30;
					if (hp > hpMax) {
						hp = hpMax;
					}
					yield return new WaitForSeconds (1.0f + 5.0f / Main.speed4);
					// State 4 triggers the maid's farewell when she is between 1 and 5 units away.
					cafeState = 4;
					yield return new WaitForSeconds (1.0f + 2.0f / Main.speed4);
					break;
				} else {
					//item更新
					holdItem.name = "tray";
					yield return new WaitForSeconds (1.0f / Main.speed4);
					if (Main.English) {
						showTalkText ("I don't think\n I ordered this.");
					} else {
						showTalkText ("注文と違う!");
					}
					yield return new WaitForSeconds (1.0f + 2.0f / Main.speed4);
					yield return StartCoroutine (ItemDrop (true));
					yield return new WaitForSeconds (1.0f + 2.0f / Main.speed4);
					// Clears the claim so a maid can pick up the same cafeOrder again when the
					// loop sets state 2 once more.
					cafeTargeted = -1;
				}
			}
			//initialize
			myChair.reserveNo = -1;
			// Returns to state 0 and sets newGoalTanomu so a new goal is chosen after the café
			// visit.
			state = 0;
			newGoalTanomu = true;
		}
		IEnumerator stateHoliday()
		{
			// Waits one frame, then hands control to state 40 with a request for a new goal.
			yield return null;
			state = 40;
			newGoalTanomu = true;
		}
	}
}
