/// <summary>
/// Plain holder for one variable's name, category and value as strings.
/// </summary>
public class VarData
{
	public string variable = "";
	public string category = "";
	public string value = "";
}
