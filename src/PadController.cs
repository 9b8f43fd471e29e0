/*
 * Routes the game's bottom-panel boards: it holds up to seven board controllers, sets them up on
 * Awake and shows one at a time. SetEnabledBoard activates only the board that matches the
 * requested layer and hides the rest. IsEnabledTouch sends one touch flag to every assigned board.
 */
using UnityEngine;

public class PadController : MonoBehaviour, IPadController
{
    public KeyBoardController Keyboard;
    public HintBoardController Hint;
    public ResultBoardController Result;
    public FailBoardController Fail;
    public ShareBoardController Share;
    public EndingBoardController Ending;
    public CountBoardController Count;

    /// <summary>
    /// Write-only; boards left unassigned are skipped.
    /// </summary>
    public bool IsEnabledTouch
    {
        set
        {
            if (Keyboard != null) Keyboard.IsEnabledTouch = value;
            if (Hint != null) Hint.IsEnabledTouch = value;
            if (Result != null) Result.IsEnabledTouch = value;
            if (Fail != null) Fail.IsEnabledTouch = value;
            if (Share != null) Share.IsEnabledTouch = value;
            if (Ending != null) Ending.IsEnabledTouch = value;
            if (Count != null) Count.IsEnabledTouch = value;
        }
    }

    /// <summary>
    /// Keyboard is called without a null check, so it must be assigned. The final SetEnabledBoard
    /// call leaves only the keyboard showing.
    /// </summary>
    public void Awake()
    {
        if (Result != null) Result.init();
        if (Fail != null) Fail.Init();
        if (Share != null) Share.init(this);
        if (Hint != null) Hint.Init(this);
        if (Count != null) Count.Init();
        Keyboard.Init();
        SetEnabledBoard(BottomLayer.keyboard);
    }

    /// <summary>
    /// Each board gets true only when its layer matches, so BottomLayer.hint shows Hint and hides
    /// Keyboard and the others.
    /// </summary>
    public void SetEnabledBoard(BottomLayer tType)
    {
        Keyboard.SetEnabled(tType == BottomLayer.keyboard);
        if (Hint != null) Hint.SetEnbled(tType == BottomLayer.hint);
        if (Result != null) Result.setEnabled(tType == BottomLayer.result);
        if (Share != null) Share.setEnabled(tType == BottomLayer.share);
        if (Fail != null) Fail.setEnabled(tType == BottomLayer.fail);
        if (Ending != null) Ending.SetEnbled(tType == BottomLayer.ending);
        if (Count != null) Count.SetEnbled(tType == BottomLayer.count);
    }

    public ResultBoardController GetResultBoard()
    {
        return Result;
    }
}
