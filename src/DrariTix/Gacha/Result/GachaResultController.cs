/*
 * Displays a gacha result: Open reads the drawn relic's type, shows that relic in the detail view,
 * pops the panel in with a bounce, then fades in a dark backdrop, and reloads a fixed ten-row
 * table whose cells are built from that type. Awake wires the close button and makes this class
 * the table's data source, and tapping a cell shows that cell's relic in the same detail view.
 */
using UnityEngine;
using QuabeNex;
using UnityEngine.UI;
using Tacticsoft;

namespace DrariTix.Gacha.Result
{
    /// <summary>
    /// ガチャ結果画面の表示を司るクラス
    /// </summary>
    public class GachaResultController : MonoBehaviour, IGachaResultController, ITableViewDataSource
    {
        [SerializeField]
        private GachaResultHolder holder;

        int artifactType;

        void Awake()
        {
            holder.OnClickedCloseButtonActions += Close;
            initTable();
        }

        void Start()
        {

        }

        /// <summary>
        /// ガチャ結果画面を開く
        /// </summary>
        /// <param name="_artifactNo">遺物Noの指定</param>
        public void Open(int _artifactNo)
        {
            // Must be set before ReloadData below, since every cell is built from this type.
            artifactType = DBController.artifactDB[_artifactNo.ToString()]["type"].AsInt;
            holder.ArtifactView.SetNo(_artifactNo);
            // The backdrop starts fully transparent and is faded to alpha 222/255 only after the
            // scale-in finishes.
            holder.BackgroudImage.color = new Color(0f, 0f, 0f, 0f);

            gameObject.SetActive(true);
            // Scaling from zero gives the 0.5 s bounce its starting size.
            gameObject.transform.localScale = new Vector3(0, 0, 0);

            LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.5f).setEase(LeanTweenType.easeOutBounce).setOnComplete(() =>
            {
                LeanTween.value(gameObject, (float _alpha) =>
                {
                    holder.BackgroudImage.color = new Color(0f, 0f, 0f, _alpha);
                }, 0, 222f / 255f, 0.3f);
            });
            holder.TableView.ReloadData();
        }

        /// <summary>
        /// ガチャ結果画面を閉じる
        /// </summary>
        public void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// ガチャ結果画面のテーブルビューの初期化
        /// </summary>
        private void initTable()
        {
            holder.TableView.dataSource = this;
        }

        /// <summary>
        /// テーブルビューに配置するセルの数の取得
        /// </summary>
        /// <param name="tableView"></param>
        /// <returns>10(ガチャを10回引いた場合のみ考える)</returns>
        public int GetNumberOfRowsForTableView(TableView tableView)
        {
            // Fixed count: the table always shows ten rows, matching a ten-draw result.
            return 10;
        }

        /// <summary>
        /// 指定したセルの高さの取得
        /// </summary>
        /// <param name="tableView"></param>
        /// <param name="row">行数</param>
        /// <returns>高さ(100 px)</returns>
        public float GetHeightForRowInTableView(TableView tableView, int row)
        {
            return 100f;
        }

        /// <summary>
        /// テーブルビューセルを作成する処理
        /// </summary>
        /// <param name="tableView"></param>
        /// <param name="row">配置する行数</param>
        /// <returns>指定した種類のテーブルビューセル</returns>
        public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
        {
            var cell = tableView.GetReusableCell(holder.TableCellPrefab.reuseIdentifier) as GachaResultCell;
            if (cell == null)
            {
                cell = (GachaResultCell)Instantiate(holder.TableCellPrefab);
                cell.name = "CellInstance";
                // Subscribed only when a cell is first created, so a reused cell does not get the
                // handler a second time.
                cell.OnClickedCellAction += holder.ArtifactView.SetNo;
            }
            cell.setAritfact(artifactType, row);
            return cell;
        }
    }
}
