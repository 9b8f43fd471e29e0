/*
 * Runs a rewarded-ad button. Each frame it shows either the seconds left until the stored
 * coinAdsTime or PLAY. A click plays a coin ad when the cooldown is over and an ad is ready. A
 * finished ad adds 200 coins and sets the next allowed time 300 seconds after the click.
 */
namespace DrariTix.Gacha
{
	using UnityEngine;
	using UnityEngine.Advertisements;
	using UnityEngine.UI;

	public class AdsButtonController : MonoBehaviour
	{
		[SerializeField]
		private AdsButtonHolder holder;

		private void Awake()
		{
			// Registers under "ads", so the holder's OnClickedButton("ads") calls playAds.
			this.holder.OnClickedButtonActions.Add("ads", this.playAds);
		}

		private void Update()
		{
			int tAdsTime = DBController.getUserNumber("coinAdsTime");
			int tNow = getTimestamp();

			// Example: with a stored time of 1000 and now at 940, the label counts down from 60
			// seconds.
			if (tNow < tAdsTime)
			{
				this.holder.TimeCountText.text = (tAdsTime - tNow).ToString() + "초 후";
			}
			else
			{
				// From the stored second on, the ad can play.
				this.holder.TimeCountText.text = "PLAY!";
			}
		}

		private void Start()
		{
			AdsController.Instance.LoadRewardedInterstitials();
		}

		private void playAds()
		{
			this.holder.Sound.Button.Play();

			var tAdsTime = DBController.getUserNumber("coinAdsTime");
			int now = this.getTimestamp();

			// The second the cooldown ends, when the label shows PLAY, already plays.
			if (now >= tAdsTime)
			{
				if (AdsController.Instance.isReadyCoinAds())
				{
					AdsController.Instance.playAdsForCoin((r) =>
					{
						if (r == ShowResult.Finished)
						{
							DBController.addUserNumber("coin", 200);
							// Uses the now captured at click time, so the 300-second cooldown
							// counts from the click rather than from the ad's end.
							DBController.SetUserNumber("coinAdsTime", now + 300);
						}
						else
						{
							this.holder.CommonPopup.Open("광고재생에 실패하였습니다.\n다음에 시도해주세요!", true);
						}
					});
				}
				else
				{
					this.holder.CommonPopup.Open("준비된 광고가 없습니다.\n다음에 시도해주세요!", true);
				}
			}
			else
			{
				this.holder.CommonPopup.Open((tAdsTime - now).ToString() + "초 후 다시 시도해주세요!", true);
			}
		}

		/// <summary>
		/// Gives whole seconds since 1970-01-01, truncated by the int cast, on the same scale as
		/// the stored coinAdsTime.
		/// </summary>
		private int getTimestamp()
		{
			System.DateTime nowTime = System.DateTime.Now.ToLocalTime();
			System.TimeSpan diff = nowTime - new System.DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();

			return (int)diff.TotalSeconds;
		}
	}
}
