/*
 * Holds the text and image references an artifact detail view fills in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrariTix.Artifact
{
    public class ArtifactViewHolder : MonoBehaviour
    {
        public Text NameText;
        public Text TypeText;
        public Text CountText;
        public Text DiscriptionText;
        public Image ArtifactImage;
        public Image BorderImage;
        public Text ClassText;
    }
}
