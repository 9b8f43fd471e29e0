public interface IPadController
{
	bool IsEnabledTouch { set; }
	void SetEnabledBoard(BottomLayer tType);
	ResultBoardController GetResultBoard();
}
