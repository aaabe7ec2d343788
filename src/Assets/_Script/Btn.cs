// 按钮：收到 NGUI 的 OnPress(true)/OnPress(false) 时，调用 bin 上界面脚本（ButtonInterface）的 procTouchDown/procTouchUp，参数是按钮自己；没有 bin 时调用自己的（子类可重写）。
using UnityEngine;

public class Btn : ButtonInterface
{
	// 处理这个按钮的界面（其上的 ButtonInterface）
	public GameObject bin;

	protected virtual void OnPress(bool isPressed)
	{
		ButtonInterface target = GetTarget();
		if (isPressed)
		{
			target.procTouchDown(gameObject);
		}
		else
		{
			target.procTouchUp(gameObject);
		}
	}

	// bin 上第一个不是自己的 ButtonInterface；没有时是自己
	private ButtonInterface GetTarget()
	{
		if (bin != null)
		{
			foreach (ButtonInterface b in bin.GetComponents<ButtonInterface>())
			{
				if (b != this)
				{
					return b;
				}
			}
		}
		return this;
	}
}
