    /**
     * Ui for player's health and speed
     */
using UnityEngine;
using WelbeVel.UI;
using UnityEngine.UI;
using DG.Tweening;
using WelbeVel;
using System.Globalization;


namespace WelbeVel.UI
{
	public partial class Status: MonoBehaviour 
	{
		public Image HealthBar;
		public Image speedBar;
		public Text SpeedText;

		private Player _Player;
		private Color startColor;
		private Tween dangerTween;
		private bool isMetric;
		private string speedUnit;

		protected void Awake()
		{
			// Takes any Player already in the scene. OnRegisterPlayer replaces it when a player
			// registers later.
			_Player = UnityEngine.Object.FindObjectOfType<Player>();

			startColor = HealthBar.color;
			// Set before OnEnable shows the first speed.
			isMetric = RegionInfo.CurrentRegion.IsMetric;
			// Metric regions show "Kmh" and all other regions show "Mph".
			speedUnit = isMetric ? "Kmh" : "Mph";
		}

		protected virtual void OnEnable()
		{
			EventManager.OnRegisterPlayer +=OnRegisterPlayer;
			EventManager.OnPlayerHealthChanged +=EventManager_OnPlayerHealthChanged;
			EventManager.OnPlayerSpeedChanged +=EventManager_OnPlayerSpeedChanged;

			// Draws zero speed and full health as soon as the panel is enabled, before any event
			// arrives.
			EventManager_OnPlayerSpeedChanged(0);
			EventManager_OnPlayerHealthChanged(1);
		}

		protected virtual void OnDisable()
		{
			EventManager.OnRegisterPlayer -=OnRegisterPlayer;
			EventManager.OnPlayerHealthChanged -=EventManager_OnPlayerHealthChanged;
			EventManager.OnPlayerSpeedChanged -=EventManager_OnPlayerSpeedChanged;
        }

		protected void OnRegisterPlayer(Transform trans)
		{
			_Player = trans.GetComponent<Player>();
		}


        /// <summary>
        /// 设置player的血量
        /// </summary>
        /// <param name="item">player的血量占百分比</param>
		protected virtual void EventManager_OnPlayerHealthChanged(float item)
		{
			if(HealthBar!=null)
			{
				HealthBar.fillAmount = item;
			}

			// At or below 0.25 the bar pulses toward red and back every half second; above 0.25
			// the pulse is killed and the start color is restored. For example, 0.3 shows the
			// normal color and 0.25 pulses.
			if(HealthBar.fillAmount>0.25f && HealthBar.color!=startColor)
			{
				HealthBar.color = startColor;
			}

			if(HealthBar.fillAmount<=0.25f)
			{
				// A new loop starts only if none exists or the last one has stopped playing, so
				// repeated low-health updates do not stack tweens.
				if(dangerTween==null || (dangerTween!=null && dangerTween.IsPlaying()==false))
				{
					dangerTween = HealthBar.DOColor(Color.red, 0.5f).SetLoops(-1, LoopType.Yoyo);
				}
			}
			else
			{
                if (dangerTween != null)
                    dangerTween.Kill();
            }
		}

        /// <summary>
        /// 设置player的速度值
        /// </summary>
        /// <param name="item"></param>
		protected virtual void EventManager_OnPlayerSpeedChanged(float item)
		{
			if(speedBar!=null)
			{
				// Negative speeds fill the bar by their absolute value, so reversing at -0.3 shows
				// 0.3.
				speedBar.fillAmount = Mathf.Abs(item);
			}

			if(_Player!=null)
			{
				// The figure is |item| × maxSpeedForward × 5, halved outside metric regions and
				// then rounded. For example, item 0.5 with maxSpeedForward 20 shows 50 Kmh or 25
				// Mph.
				float Converted = Mathf.Round(Mathf.Abs(item) * _Player.Controller.maxSpeedForward * 5 * (isMetric?1:0.5f));

                if (SpeedText!=null)SpeedText.text = Converted.ToString()+" <size=16>"+speedUnit+"</size>";
			}
			else
			{
				// Without a Player, the text shows zero in the current unit.
				if(SpeedText!=null)SpeedText.text = "0"+" <size=16>"+speedUnit+"</size>";
			}
		}
	}
}
