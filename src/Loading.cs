/*
 * Loading screen. Start loads NextScene asynchronously with activation held back, and shows a
 * random tip and a random map's target text. Update drives a progress counter from 0 to 1300. The
 * scene activates only when the real load has reached 0.9 and the counter has topped out.
 * NextScene is read in Start, so it must be set before EnterLoadingScene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : GameCtrlBase
{
	private void Start()
	{
		GameAudioManager.PlayLoopBGM("ui_loading");
		this.LoadingScene();
		this["tips"].Set(this.tips[UnityEngine.Random.Range(0, this.tips.Length)]);
		// The integer Range excludes its upper bound, so this picks a map id from 1 to 10.
		StMap stMap = LocalDataService.GetStMapById(UnityEngine.Random.Range(1, 11));
		this["info"].Set(stMap.target_cn);
	}

	private void Update()
	{
		if (this.async != null)
		{
			// A load with activation held stops at progress 0.9, so this condition means the load
			// is done and the counter has reached 1000.
			if (this.async.progress >= 0.9f && this.progress >= 1000)
			{
				this.progress += 5;
				if (this.progress >= 1300)
				{
					GL.Clear(false, true, Color.black);
					this.async.allowSceneActivation = true;
				}
			}
			else if (this.progress < 1000)
			{
				// At 20 per frame the counter reaches 1000 in 50 frames. At 5 per frame it then
				// takes 60 more frames to reach 1300.
				this.progress += 20;
			}
		}
		// The bar is set before the clamp, so it can receive up to 1305 for one frame.
		this["loading"].Set(this.progress);
		if (this.progress > 1300)
		{
			this.progress = 1300;
		}
		// Shown as a percent of 1300, so 1000 reads 77% and 1300 reads 100%.
		this["loadinglabel"].Set(Mathf.Round(this.progress / 1300f * 100f) + "%");
	}

	private void LoadingScene()
	{
		this.async = SceneManager.LoadSceneAsync(Loading.NextScene);
		this.async.allowSceneActivation = false;
	}

	public static void EnterLoadingScene()
	{
		SceneManager.LoadScene("scene_loading");
	}

	private AsyncOperation async;

	private int progress;

	public static string NextScene = "";

	private string[] tips = new string[]
	{
		"游戏中获得的枪械零件可以用来拼装各种枪械。",
		"使用“便携”零件拼装时，获得手枪的可能性更大。与其他枪械相比，使用手枪时红狼的移动速度最快。",
		"使用“近程”零件拼装时，获得霰弹枪的可能性更大。霰弹枪攻击范围很大。",
		"使用“中程”零件拼装时，获得冲锋枪的可能性更大。冲锋枪攻击速度很快。",
		"使用“远程”零件拼装时，获得狙击枪的可能性更大。狙击枪攻击力很高。",
		"使用“特种”零件拼装时，获得喷射枪的可能性更大。喷射枪可以攻击更多目标。",
		"使用“脉冲”零件拼装时，获得脉冲枪的可能性更大。脉冲枪攻击目标前需要按住攻击键“蓄力”。",
		"拼装枪械时，同一类型的零件越多，成功率越高。",
		"拼装枪械时，使用的蓝色和紫色的零件越多，得到精良和稀有品质枪械的机会越大。",
		"在红狼跳跃过程中，再次按下“跳跃”键，可以操控红狼二段跳。",
		"子弹打完了？切换另一把武器继续攻击。",
		"敌人太狡猾？换种风格，扔个手雷试试。",
		"瞄准镜决定了武器的攻击力和命中率。",
		"控制器影响武器的暴击率和暴击伤害值。",
		"枪管影响武器的破甲和威力属性。",
		"弹匣决定了武器的载弹量和射击速度。",
		"枪体影响武器的攻击范围和射程。",
		"使用脉冲枪时，合理的蓄力时间会获得更好的攻击效果。",
		"游戏中获得的材料可以用来升级装备。",
		"游戏中获得的经验卡可以用来升级武器。",
		"敌人太强？升级装备和武器之后再来挑战。",
		"红狼射击的时候，移动速度会变慢。",
		"有了零件后去试试拼装枪械，获得更强的火力。",
		"使用霰弹枪跳起攻击时，会获得攻击力和暴击率加成。",
		"前进时使用冲锋枪攻击目标，会获得攻击力和暴击率加成。",
		"使用狙击枪蹲下攻击目标，会获得攻击力和暴击率加成。",
		"站在原地使用喷火器，会获得攻击力和暴击率加成。",
		"机械类的敌人掉落优质零件的可能性更大。",
		"完成章节获得三颗星后，可以在章节下方获得奖励。",
		"更换子弹的同时无法切换武器。",
		"装备升级到五颗星之后会晋升到下一阶。",
		"手中武器子弹不多时，可以切换副武器使用。",
		"精良品质（蓝色）的武器比优秀品质（绿色）的武器更厉害。",
		"稀有品质（紫色）的武器比精良品质（蓝色）的武器更厉害。",
		"拼装过程中，三个零件安装成功即可成功拼装枪械，安装成功的零件越多，得到的武器称号越好。",
		"拼装时使用同种类型的零件，会获得成功率加成。",
		"拥有“危险”称号的武器，会获得 攻击力 加成。",
		"拥有“精准”称号的武器，会获得 命中率 加成。",
		"拥有“愤怒”称号的武器，会获得 暴击率 加成。",
		"拥有“凶猛”称号的武器，会获得 暴击伤害值 加成。",
		"拥有“锐利”称号的武器，会获得 破甲值 加成。",
		"拥有“迅捷”称号的武器，会获得 射速 加成。",
		"拥有“朴实”称号的武器，会获得 载弹量 加成。",
		"拥有“便捷”称号的武器，会获得 换弹时间 加成。",
		"拥有“稳定”称号的武器，会获得 稳定 加成。",
		"拥有“阴险”称号的武器，会获得 射程 加成。"
	};
}
