/*
 * Drives the loading screen, UI number 3 in UIManager: Init opens it if it is hidden and caches
 * its UI003 component, and ScenesLoading passes progress to that component.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class LoadingManager : Singleton<LoadingManager> 
{
	private UI003 mProcessUI;

	protected override void Init() 
	{
		if(!MonoSingleton<UIManager>.Inst.IsUIVisible(3)) StartLoading();
		mProcessUI = MonoSingleton<UIManager>.Inst.GetUIComponent(3) as UI003;
	}

	public void StartLoading()
	{
		// The SNS UI is closed before the loading screen opens.
		if(MonoSingleton<UIManager>.Inst.IsUIVisible((int)eUIKind.SNS))
		{
			MonoSingleton<UIManager>.Inst.CloseUI((int)eUIKind.SNS);
		}
		MonoSingleton<UIManager>.Inst.OpenUI(3);
	}

	public void EndLoading()
	{
		MonoSingleton<UIManager>.Inst.CloseUI(3);
	}

	public void ScenesLoading(int process, int all)
	{
		// Relies on Init having found a UI003 component.
		mProcessUI.SetLoadingProcess(process, all);
	}
}
