//用户信息，MTA产品可用此类设置角色区服、账号名称和等级
public sealed class MtaGameUser
{

	//角色区服
	private string worldName = string.Empty;

	//账号名称
	private string account = string.Empty;

	//等级
	private string level = string.Empty;

	/// <summary>
	/// Null arguments are stored as they are, replacing the empty-string defaults.
	/// </summary>
	public MtaGameUser(string account, string worldName, string level)
	{
		this.account = account;
		this.worldName = worldName;
		this.level = level;
	}

	/// <summary>
	/// worldName and level stay as the empty strings from their initializers, not null.
	/// </summary>
	public MtaGameUser(string account)
	{
		this.account = account;
	}

	//角色区服
	public string WorldName
	{
		get { return worldName; }
		set { worldName = value; }
	}

	//账号名称
	public string Account
	{
		get { return account; }
		set { account = value; }
	}

	//等级
	public string Level
	{
		get { return level; }
		set { level = value; }
	}
}
