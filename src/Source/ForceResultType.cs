using UnityEngine;

//精炼结果
public enum ForceResultType
{
	Fail = 1,//失败
	Success = 2, //成功
	Perfect = 3,//完美成功
}
