/// <summary>
/// Plain data: an int score and two strings, with no behaviour.
/// </summary>
public class HightScore {
	public int score;
	public string leveltolevel;
	public string date;
}
