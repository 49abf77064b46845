/*
 * Holds the metrics of one interface call for MTA reporting. Its name is fixed by the constructor,
 * and every other value can be set afterwards.
 */
using UnityEngine;

//MTA接口监测实例类
public sealed class MtaAppMonitor
{

	private string interfaceName = string.Empty;
	private long requestSize;
	private long responseSize;
	/// <summary>
	/// Static initializers run before any instance is created, so this default is already 0.
	/// Because the constants are mutable statics, changing SUCCESS_RESULT_TYPE alters the default
	/// for later monitors.
	/// </summary>
	private int resultType = SUCCESS_RESULT_TYPE;
	private long millisecondsConsume;
	private int returnCode;
	private int sampling = 1;

	public MtaAppMonitor(string interfaceName)
	{
		this.interfaceName = interfaceName;
	}

	// 接口名称
	public string InterfaceName
	{
		get { return interfaceName; }
	}

	//请求大小
	public long RequestSize
	{
		get { return requestSize; }
		set { requestSize = value; }
	}

	//返回大小
	public long ResponseSize
	{
		get { return responseSize; }
		set { responseSize = value; }
	}

	//处理结果
	public int ResultType
	{
		get { return resultType; }
		set { resultType = value; }
	}


	//时延毫秒数
	public long MillisecondsConsume
	{
		get { return millisecondsConsume; }
		set { millisecondsConsume = value; }
	}

	//返回码
	public int ReturnCode
	{
		get { return returnCode; }
		set { returnCode = value; }
	}

	//设置接口上报抽样率
	public int Sampling
	{
		get { return sampling; }
		set { sampling = value; }
	}

	//响应状态（处理成功）
	public static int SUCCESS_RESULT_TYPE = 0;

	//调用失败(服务响应错误)
	public static int FAILURE_RESULT_TYPE = 1;

	//有响应，但响应的内容为逻辑错误，如登录时，用户名或密码错误
	public static int LOGIC_FAILURE_RESULT_TYPE = 2;


}
