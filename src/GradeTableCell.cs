/*
 * Shows one grade name with either a lock image or a background image; setEanbled keeps exactly
 * one of the two active.
 */
using UnityEngine;
using UnityEngine.UI;
using DrariTix;

public class GradeTableCell : Tacticsoft.TableViewCell 
{
	public Text uGradeName;
	public GameObject uLockImage;
	public GameObject uBackImage;

	public void setEanbled(bool tIsEnabled)
	{
		uLockImage.SetActive(!tIsEnabled);
		uBackImage.SetActive(tIsEnabled);
	}
	public void setGradeName(string tName)
	{
		uGradeName.text = tName;
	}
}
