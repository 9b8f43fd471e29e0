using UnityEngine;
using UnityEngine.UI;
using QuabeNex;

namespace DrariTix.NotifyCoin
{
	public class NotifyCoinController : MonoBehaviour 
	{
		void Start ()
		{
			// Runs on every coin change in userNumberDB.
			DBController.userNumberDB.addUpdateNotify("coin", NotifyToTakeCoin, false);
		}

		void OnDestroy ()
		{
			DBController.userNumberDB.removeUpdateNotify("coin", NotifyToTakeCoin);	
		}

		void NotifyToTakeCoin (DBRow _row)
		{
			// Cancelling first restarts the slide from the current spot when coins change
			// mid-animation.
			LeanTween.cancel(gameObject);

			// Rest position is read now, so a cancel mid-slide can leave a lower rest position for
			// later notices.
			float _y = gameObject.transform.localPosition.y;

			// Slides down 300 units in 0.2 s, holds 2 s, then returns.
			LeanTween.moveLocalY(gameObject, _y - 300, 0.2f).setOnComplete(() => {
				LeanTween.delayedCall(gameObject, 2f, () => {
					LeanTween.moveLocalY(gameObject, _y, 0.2f);
				});
			});
		}
	}
}
