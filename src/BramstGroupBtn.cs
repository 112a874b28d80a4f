/// <summary>
/// Broadcasts ShowBramstType with this GameObject's name converted by Utility.CTInt, so each
/// button's name carries the type number.
/// </summary>
public class BramstGroupBtn : GroupButton
{
	protected override void OnClicked()
	{
		FacadeMgr.BoardMessage(Commands.ShowBramstType, this, new object[]
		{
			Utility.CTInt(base.name)
		});
	}
}
