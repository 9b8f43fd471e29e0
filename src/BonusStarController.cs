/*
 * Shows a bonus-round result: the grade name, a rank bar animated from the star total before the
 * bonus to the total after it, and a table of the quizzes in DBController.BonusUpQuizList. Init
 * must run first so the table pulls its rows from this class, and Open then fills the view and
 * reloads the table.
 */
using QuabeNex;
using UnityEngine;
using Tacticsoft;
using System;
using UnityEngine.UI;

public class BonusStarController : MonoBehaviour, ITableViewDataSource
{

    public event Action OnClickedCloseAction;
    public TableView uTableView;
    public BonusStarTableCell uTableCellPrefab;
    public Text uGradeNameText;
    public Slider GradeBar;

    public void Init()
    {
        uTableView.dataSource = this;
        gameObject.SetActive(false);
    }

    public void reloadTable()
    {
        uTableView.ReloadData();
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // One row per entry in BonusUpQuizList, so an empty list gives an empty table.
        return DBController.BonusUpQuizList.Count;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return 125f;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        var cell = tableView.GetReusableCell(uTableCellPrefab.reuseIdentifier) as BonusStarTableCell;
        if (cell == null)
        {
            cell = Instantiate(uTableCellPrefab);
            cell.name = "CellInstance";
        }

        // The quiz number, as a string, keys both collectionDB and quizDB for the same quiz.
        string quizNo = DBController.BonusUpQuizList[row].ToString();
        DBRow collectionData = DBController.collectionDB[quizNo];
        DBRow quizData = DBController.quizDB[quizNo];

        // Passes the stored grade and the grade one below it, for example 2 and 3.
        cell.SetStar(collectionData["grade"].AsInt - 1, collectionData["grade"].AsInt);
        cell.SetQuizText(quizData["no"].AsInt.ToString() + "." + quizData["quiz"].AsString);

        return cell;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// オブジェクトを開くときに呼び出される処理
    /// </summary>
    public void Open()
    {
        gameObject.SetActive(true);
        // Starts with the grade reached before the bonus stars; setGradeBar swaps in the current
        // grade once the bar reaches 1.
        uGradeNameText.text = DBController.getGradeName(DBController.getTotalStar() - DBController.BonusUpStar);

        ValueNotify<float> _currentStar = new ValueNotify<float>(0);
        // Subscribing setGradeBar lets each step of the tween below move the bar through this
        // value.
        _currentStar.OnChangedValue += setGradeBar;
        int currentStar = DBController.getTotalStar();
        // These are 0..1 fractions toward the next rank; a higher grade level means a rank
        // boundary was crossed.
        float befor = DBController.remainPersentForLevelUp(currentStar - DBController.BonusUpStar);
        float after = DBController.remainPersentForLevelUp(currentStar);

        if (DBController.getGradeLevel(currentStar - DBController.BonusUpStar) < DBController.getGradeLevel(currentStar))
        {
            // On a rank-up the bar runs to full rather than to the fraction within the new rank,
            // and 100 coins are granted.
            after = 1;
            DBController.addUserNumber("coin", 100);
        }

        LeanTween.value(
          gameObject,
          (float _value) =>
          {
              _currentStar.Value = _value;
          }, befor, after, 1.0f);
        reloadTable();

    }
    /// <summary>
    /// ↑の補助関数
    /// バー変動アクション
    /// </summary>
    /// <param name="_persent"></param>
    private void setGradeBar(float _persent)
    {
        GradeBar.value = _persent * 100;
        // A rank-up sets the tween's end at 1; reaching it shows the new grade name and pulses the
        // text to 1.2x and back, 0.2 s each way.
        if (_persent == 1)
        {
            uGradeNameText.text = DBController.getGradeName(DBController.getTotalStar());
            LeanTween.scale(uGradeNameText.gameObject, new Vector2(1.2f, 1.2f), 0.2f).setOnComplete(() =>
             {
                 LeanTween.scale(uGradeNameText.gameObject, new Vector2(1, 1), 0.2f);
             });
        }
    }

    public void onClickedCloseButton()
    {
        Close();
        OnClickedCloseAction();
    }

}
