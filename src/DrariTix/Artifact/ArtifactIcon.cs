/*
 * Binds one artifact's data to an icon's UI parts and reports clicks with the artifact number.
 * Awake registers a click handler in the holder's button table, so
 * holder.OnClickedButton("button") reaches OnClickedIcon. SetArtifact must run before a click so
 * the stored artifactNo is set. It reads the artifact row from DBController, then shows the icon
 * lit or darkened depending on whether the user owns it.
 */
using UnityEngine;

namespace DrariTix.Artifact
{
    public class ArtifactIcon : MonoBehaviour, IArtifactIcon
    {
        [SerializeField]
        private ArtifactIconHolder holder;

        private int artifactNo;

        private void Awake()
        {
            // Dictionary.Add throws if "button" is already registered on this holder.
            holder.OnClickedButtonActions.Add("button", callActionForClicked);
        }

        public System.Action<int> OnClickedIcon { get; set; }

        void callActionForClicked()
        {
            // With no subscriber, a click does nothing.
            if (OnClickedIcon != null)
            {
                OnClickedIcon(artifactNo);
            }
        }

        public void SetArtifact(int _artifactNo)
        {
            artifactNo = _artifactNo;
            QuabeNex.DBRow artifactInformation = DBController.artifactDB[artifactNo.ToString()];
            int type = artifactInformation["type"].AsInt;

            //아이콘이미지 설정
            holder.Image.sprite = Resources.Load<Sprite>("Artifact/" + artifactInformation["image"].AsString);
            //액자 테두리 설정
            holder.BorderImage.sprite = Resources.Load<Sprite>("ArtifactIconBorder/ArtifactCell" + type.ToString());
            holder.ClassText.text = artifactInformation["class"].AsString;

            //얻었는지 확인
            var index = DBController.userArtifactDB.getRowIndexByKey(_artifactNo.ToString());
            // 없는 아티팩트 설정
            if (index < 0)
            {
                // Not owned: black tint, "-" count, "???" name and a grey border.
                holder.Image.color = new Color(0, 0, 0);
                holder.CountText.text = "-";
                holder.NameText.text = "???";
                holder.BorderImage.color = new Color(0.5f, 0.5f, 0.5f);
            }
            // 보유하고있는 아티팩트 설정
            else
            {
                holder.Image.color = new Color(1, 1, 1);
                holder.CountText.text = DBController.getUserArtifactCount(_artifactNo).ToString();
                holder.NameText.text = artifactInformation["name"].AsString;
                holder.BorderImage.color = new Color(1, 1, 1);
            }
        }

    }
}
