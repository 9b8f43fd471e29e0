/*
 * Runs the gacha scene. The coin label follows the user database, and the gacha button, with at
 * least 100 coins, plays a chained LeanTween sequence: the coin flies into the slot, the lever and
 * gear turn twice, a ball drops, and the Spine "start" animation plays. When that animation
 * completes, openGachaResult waits a second, opens the result popup with DBController.doGacha's
 * result, plays "end" and fades the light. The button layer is hidden for the whole sequence and
 * shown again only at the end.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using DrariTix.Gacha.Result;
using UnityEngine.Analytics;

namespace DrariTix.Gacha{
	public class GachaController : MonoBehaviour {

		[SerializeField]
		private GachaHolder holder;

		private int playCount = 1;

		public void Awake()
		{
			DBController.initDB ();

			holder.OnClickedButtonActions.Add ("title", () => { moveToTitle(); });
			holder.OnClickedButtonActions.Add ("gacha", () => { startGacha(); });

			// Paired with the removal in OnDestroy, so the database does not call back into a
			// destroyed controller.
			DBController.userNumberDB.addUpdateNotify ("coin", updateCoin, true);

			// Complete fires for every animation on this skeleton, including "end", which is why
			// openGachaResult checks the name.
			holder.ResultEffect.AnimationState.Complete += openGachaResult;

			setArtifactInMachine ();
		}

		void OnDestroy(){
			DBController.userNumberDB.removeUpdateNotify ("coin", updateCoin);
		}

		void Start(){
			holder.GachaMachineRect.transform.localScale = this.gameObject.transform.localScale;
		}


		private void updateCoin(QuabeNex.DBRow _row){
			holder.CoinText.text = DBController.getUserNumber("coin").ToString();
		}

		private void moveToTitle(){

			holder.Sound.Button.Play ();
			UnityEngine.SceneManagement.SceneManager.LoadScene ("Title");
		}
			
		void openGachaResult(TrackEntry trackEntry){

			// These resets run on every completion, but only "start" goes on to produce a result.
			holder.AllLight.gameObject.SetActive (true);
			holder.AllLight.color = new Color(1f,1f,1f,1f);
			holder.ResultBall.gameObject.SetActive (false);

			if(trackEntry.Animation.Name == "start"){
				
				LeanTween.delayedCall(1f, () => {
					// The gacha is drawn here, one second after "start" finishes, not when the
					// button is pressed.
					holder.GachaResultPopup.Open(DBController.doGacha());

					// When "end" completes it calls openGachaResult again, which fails the name
					// check and only resets the lights.
					holder.ResultEffect.AnimationState.SetAnimation (0, "end", false);

					// Fades the light's alpha from 1 to 0 over one second, then hides it.
					LeanTween.value(holder.AllLight.gameObject, (float _alpha) => {
						holder.AllLight.color = new Color(1f,1f,1f,_alpha);
					}, 1f, 0f, 1f).setOnComplete(() => { holder.AllLight.gameObject.SetActive(false); });

					// The buttons come back only here, so a second gacha cannot start while one is
					// running.
					holder.ButtonLayer.gameObject.SetActive(true);
				});

			}

		}

		private void setArtifactInMachine(){

			// Reseeds Unity's shared random generator from the clock hash, so the decoration
			// differs on each visit.
			UnityEngine.Random.InitState (System.DateTime.Now.GetHashCode());
			
			int _dbsize = DBController.artifactDB.getSize();
			for (int i = 0; i < holder.gachaArtifacts.Length; i++) {
				// Rows are drawn independently, so the same artifact can appear more than once in
				// the machine.
				QuabeNex.DBRow _rand = DBController.artifactDB [UnityEngine.Random.Range (0, _dbsize)];
				holder.gachaArtifacts [i].sprite =  UnityEngine.Resources.Load<Sprite>("Artifact/"+_rand["image"].AsString);
			}
		}

		private void startGacha(){

			holder.Sound.Button.Play ();

			// Only the balance is checked here; no coins are taken in this method.
			if (DBController.getUserNumber ("coin") < 100) {

				holder.CommonPopup.Open ("코인이 모자랍니다.\n레벨업으로 코인을 획득하거나\n공짜코인버튼을 이용해보세요!", true);

				return;
			}

			Analytics.CustomEvent ("gacha", new Dictionary<string, object>{
				{ "play", playCount},
			});
			// playCount starts at 1 for each scene instance, so the first play of a visit reports
			// 1.
			playCount++;

			// Resets everything the previous run left visible or rotated before the new animation
			// starts.
			holder.ButtonLayer.gameObject.SetActive (false);
			holder.AllLight.gameObject.SetActive (false);
			holder.AllLight.color = new Color(1f,1f,1f,1f);
			holder.ResultBall.gameObject.SetActive (false);

			holder.Coin.gameObject.SetActive (true);
			// Reparented first so that the path below is in CoinLayer's local coordinates.
			holder.Coin.transform.SetParent (holder.CoinLayer.transform);
			holder.Coin.transform.position = holder.CoinViewCoinImage.transform.position;

			holder.Lever.transform.localRotation = Quaternion.Euler (0, 0, 0);
			holder.Gear.transform.localRotation = Quaternion.Euler (0, 0, 0);

			holder.ResultBall.transform.localPosition = new Vector3 (0, 0, 0);

			holder.Sound.GachaCoinSet.Play ();

			// The path is in the coin layer's local coordinates, from where the coin now sits.
			Vector3[] moveCoinPath = new Vector3[]{
				holder.Coin.transform.localPosition,
				new Vector3(-50,500),
				new Vector3(-50,550),
				new Vector3(0,17)
			};



			LeanTween.moveLocal (holder.Coin.gameObject, moveCoinPath, 1f).setEase (LeanTweenType.easeOutCubic).setOnComplete (() => {
				
				// Moved under the coin hole so that it sits with the slot while the lever turns.
				holder.Coin.transform.SetParent (holder.CoinHole.transform);

				holder.Sound.GachaCoinTurn.Play();

				LeanTween.rotateZ(holder.Lever.gameObject, 180f, 0.7f).setEase(LeanTweenType.easeInCirc);

				// The lever and the gear share the same duration, so only the gear's completion
				// drives the next step.
				LeanTween.rotateZ (holder.Gear.gameObject, 180f, 0.7f).setEase (LeanTweenType.easeInCirc).setOnComplete (() => {
					
					holder.Coin.gameObject.SetActive (false);

					LeanTween.delayedCall(0.3f, () => {

						holder.Sound.GachaCoinTurn.Play();

						// Going on to 360 degrees completes one full turn of the lever and the
						// gear.
						LeanTween.rotateZ(holder.Lever.gameObject, 360f, 0.7f).setEase(LeanTweenType.easeInCirc);
						
						LeanTween.rotateZ (holder.Gear.gameObject, 360f, 0.7f).setEase (LeanTweenType.easeInCirc).setOnComplete (() => {
							
							LeanTween.delayedCall(0.3f, () => {
								
								holder.ResultBall.gameObject.SetActive (true);

								holder.Sound.GachaBall.Play();

								// The ball drops to y = -110 with a bounce before the light sound.
								LeanTween.moveLocal(holder.ResultBall.gameObject, new Vector2(0,-110f), 0.5f).setEase(LeanTweenType.easeOutBounce).setOnComplete(() => {

									LeanTween.delayedCall(0.3f, () => {

										holder.Sound.GachaLight.Play();

										// This animation's completion is what calls
										// openGachaResult with "start".
										holder.ResultEffect.AnimationState.SetAnimation (0, "start", false);
									});

								});
							});
						});
					});

				});

			});
		}

	}
}
