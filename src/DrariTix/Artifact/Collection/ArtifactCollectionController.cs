using QuabeNex;
using Tacticsoft;
using UnityEngine;
namespace DrariTix.Artifact.Collection
{
    public class ArtifactCollectionController : MonoBehaviour, ITableViewDataSource, IArtifactCollectionController
    {
        public ArtifactCollectionHolder holder;


        bool isOpendDetailView;


        void Awake()
        {
            // The close handler is registered in Awake, but the data source is only set in Start.
            holder.OnClickedButtonActions.Add("close", Close);
        }

        // Use this for initialization
        void Start()
        {
            initTable();
        }

        /// <summary>
        /// テーブルビューの初期化処理
        /// </summary>
        public void initTable()
        {
            holder.TableView.dataSource = this;
        }

        /// <summary>
        /// テーブルビューに配置するセルの数を取得
        /// </summary>
        /// <param name="tableView"></param>
        /// <returns>遺物のデータ数 / 1行に配置する遺物数</returns>
        public int GetNumberOfRowsForTableView(TableView tableView)
        {
            // Five icons per row, rounded up so a last partial row is built too. For example, 25
            // relics give 5 rows and 23 give 5, the last with three icons. An empty DB gives 0 rows.
            return (DBController.artifactDB.getSize() + ArtifactCollectionCell.ARTIFACT_COUT_OF_CELL - 1) / ArtifactCollectionCell.ARTIFACT_COUT_OF_CELL;
        }

        /// <summary>
        /// テーブルビューの行数の高さを取得
        /// </summary>
        /// <param name="tableView"></param>
        /// <param name="row"></param>
        /// <returns>遺物アイコン縦幅 100 px</returns>
        public float GetHeightForRowInTableView(TableView tableView, int row)
        {
            return 100f;
        }

        /// <summary>
        /// 指定した行のセルの作成処理
        /// </summary>
        /// <param name="tableView"></param>
        /// <param name="row">行のインデックス</param>
        /// <returns>遺物アイコンが遺物(5)分配置されたテーブルビューセル</returns>
        public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
        {
            var cell = tableView.GetReusableCell(holder.TableViewCellPrefab.reuseIdentifier) as ArtifactCollectionCell;
            if (cell == null)
            {
                cell = Instantiate(holder.TableViewCellPrefab);
                cell.name = "CellInstance";
                // Assignment replaces any handler. This runs only for new instances, and reused
                // cells keep it.
                cell.OnClickedIcon = openArtifactView;
            }
            cell.SetCell(row);
            return cell;
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The panel content updates on every click, but the layout change runs only on the first
        /// click.
        /// </summary>
        private void openArtifactView(int _artifactNo)
        {
            holder.ArtifactView.SetActive(true);
            holder.ArtifactView.SetNo(_artifactNo);

            // Close does not clear this flag, so the narrowed layout stays after closing and
            // reopening.
            if (!isOpendDetailView)
            {
                isOpendDetailView = true;
                openArtifactViewAnimation();
            }
        }

        /// <summary>
        /// 右側に遺物の情報を表示するViewを開いた際のアニメーション
        /// テーブルビューをデータの情報の幅に変更
        /// </summary>
        private void openArtifactViewAnimation()
        {
            // These are fixed pixel values, set instantly rather than tweened. Nothing shown
            // restores the original size.
            holder.TableView.GetComponent<RectTransform>().sizeDelta = new Vector2(580, 387);
            holder.TableView.transform.localPosition = new Vector3(0, -153, 0);
        }
    }
}
