/// <summary>
/// normal plays and grades a new quiz; collection replays a solved one without grading.
/// </summary>
public enum GameMode
{
	normal,
	collection
}
