/*
 * Marks a seat with its cafe type and current reservation.
 */
using UnityEngine;

namespace Yandere
{
	public class chair : MonoBehaviour
	{
		public int type;	//0:メイドカフェ 1:ファストフード
		public int reserveNo = -1;	//-1:空き、ほかは予約したキャラのno
	}
}
