/*
 * Hooks two named handlers into the holder's button-action map: "gacha" loads the Gacha scene, and
 * "close" deactivates this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DrariTix.Catoon
{
    public class GachaCatoonController : MonoBehaviour
    {

        public GachaCatoonHolder holder;

        /// <summary>
        /// Registration happens in Awake, so it comes before any click.
        /// </summary>
        private void Awake()
        {
            holder.OnClickedButtonActions.Add("gacha", moveToGacha);
            holder.OnClickedButtonActions.Add("close", close);
        }

        private void moveToGacha()
        {
            SceneManager.LoadScene("Gacha");
        }

        private void close()
        {
            gameObject.SetActive(false);
        }
    }
}
