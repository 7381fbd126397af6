/// <summary>
/// One hand type on the score panel: its name and its value.
/// </summary>
public class Scorelable
{
	public string Name;
	public string Value;

	public Scorelable(string name, string value)
	{
		Name = name;
		Value = value;
	}
}
