using UnityEngine;
using UnityEngine.UI;
using QuabeNex;

namespace DrariTix.NotifyCoin
{
	public class NotifyCoinController : MonoBehaviour 
	{
		// Rest position, read once at start, so a notice that comes mid-slide still returns home.
		float _y;

		void Start ()
		{
			_y = gameObject.transform.localPosition.y;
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

			// Slides down 300 units in 0.2 s, holds 2 s, then returns.
			LeanTween.moveLocalY(gameObject, _y - 300, 0.2f).setOnComplete(() => {
				LeanTween.delayedCall(gameObject, 2f, () => {
					LeanTween.moveLocalY(gameObject, _y, 0.2f);
				});
			});
		}
	}
}
