/*
 * Animates reward pickups. A caller passes a FeedBackInfo to the static spawnFeedback, which
 * starts a coroutine on the scene instance. The coroutine pops pooled FeedBackObject images, aims
 * them at the gold or cash UI target and launches them one at a time. When the amount exceeds the
 * limit, the number of objects is capped and each object carries a larger share. Any remainder
 * that does not divide evenly is added straight to the account. The static instance and pool are
 * set in Awake, so a FeedBackManager must have woken before any reward is spawned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;
using WelbeVel.Pool.Api;
using WelbeVel.Pool.Impl;
using WelbeVel.UI;

public partial class FeedBackManager : MonoBehaviour
{
    public GameObject feedbackObject;
    public RectTransform goldPosition;
    public RectTransform cashPosition;
    public Sprite goldSprite;
    public Sprite cashSprite;

    /// <summary>
    /// Set by whichever FeedBackManager last ran Awake; every static call below goes through it.
    /// </summary>
    private static FeedBackManager _instance;
    private static ComponentPool _pool;

    /// <summary>
    /// True while a spawn coroutine is still handing out objects, and false once the last one has
    /// launched.
    /// </summary>
    public bool Dirty { get; private set; }

    private void Awake()
    {
        _instance = this;
        _pool = GetComponent<ComponentPool>();
        // Hands the pool the prefab's FeedBackObject component with a count of 3, before any Pop
        // in the create methods.
        _pool.Instantiation(feedbackObject.GetComponent<FeedBackObject>(), 3);
    }

    //贈與獎勵
    public static void spawnFeedback(FeedBackInfo info)
    {
        // None returns early, so no coroutine starts and no currency is added.
        if (info.Type == FeedBackInfo.FeedBackType.None) return;

        IEnumerator coroutine = null;
        switch (info.Type)
        {
            case FeedBackInfo.FeedBackType.None:
                break;
            case FeedBackInfo.FeedBackType.Gold:
                coroutine = _instance.spawnCurrencyFeedbackTimed(info,
                                                                  _instance.goldPosition,
                                                                  _instance.goldSprite);
                _instance.StartCoroutine(coroutine);
                break;
            case FeedBackInfo.FeedBackType.Cash:
                coroutine = _instance.spawnCurrencyFeedbackTimed(info,
                                                                  _instance.cashPosition,
                                                                  _instance.cashSprite);
                _instance.StartCoroutine(coroutine);
                break;
        }
    }

    /// <summary>
    /// 依給予獎励的time,size發送出獎励物件
    /// </summary>
    /// <param name="info"><see cref="FeedBackInfo"/></param>
    /// <param name="endPosition"><see cref="RectTransform"/>目標的方框位置</param>
    /// <param name="feedbackSprite">獎上的物件</param>
    private IEnumerator spawnCurrencyFeedbackTimed(FeedBackInfo info, RectTransform endPosition, Sprite feedbackSprite)
    {
        // The count, the per-object share and the remainder all use the same limit test. For
        // example, Amount 47 with LimitAmount 20 gives 20 objects of 2 each plus 7 added at once
        // (20 × 2 + 7 = 47).
        int amount = calculateSpawnAmount(info);
        ulong amountPerObject = calculateAmountPerFeedbackObject(info);
        addLostCurrency(info);

        var endPos = calculateUIPosition(endPosition);
        Dirty = true;
        for (var i = 0; i < amount; i++)
        {
            //有數獎励物件
            Dirty = true;
            var currencyFeedback = createCurrencyFeedbackObject(info.StartPosition, transform, feedbackSprite, info);
            IFeedBack impl = currencyFeedback.GetComponent<IFeedBack>();
            impl.EndPosition = endPos;
            impl.Amount = amountPerObject;
            impl.Speed = info.Speed;
            // Position, amount and speed are set through IFeedBack and again through init, which
            // also receives the type and curve offsets.
            currencyFeedback.GetComponent<FeedBackObject>().init(endPos, info.Type, info.Speed, amountPerObject, info.CurveOffsetX, info.CurveOffsetY);

            //控制物件發射(csuttomCurve)

            if (info.Curved)
            {
                var endX = endPos.x;
                // CurveLeft mirrors the target X through zero. Spread then picks a random X within
                // ±Spread of that value.
                if (info.CurveLeft)
                    endX = endPos.x * -1;
                if (info.Spread > 0)
                    endX = Random.Range(endX - info.Spread, endX + info.Spread);

                // The arc point sits at Y 300 above the chosen X. The punch nudges the object by
                // the curve offsets over 0.4 seconds while LeanTween moves it there.
                var curvePoint = new Vector3(endX, 300, 0);
                iTween.PunchPosition(currencyFeedback, new Vector3(info.CurveOffsetX, info.CurveOffsetY, 0), 0.4f);
                // Move time is half the Y offset taken as a fraction of screen height. With offset
                // 3 on a 1080-pixel screen this is about 0.0014 seconds.
                LeanTween.move(currencyFeedback, curvePoint, ((info.CurveOffsetY / Mathf.Abs(Screen.height)) * 0.5f));
            }

            // A single object launches without waiting. With more than one, the wait also follows
            // the last object before Dirty clears.
            if (amount > 1)
                yield return new WaitForSeconds(info.TimeBetweenDeploy);
        }

        Dirty = false;

        if (info.Type == FeedBackInfo.FeedBackType.Gold)
        {
            Debug.LogWarning("Disabled Firebase.analytics");
        }
        else if (info.Type == FeedBackInfo.FeedBackType.Cash)
        {
            Debug.LogWarning("Did not log 'Purchase' event");
        }
    }

    #region 獎励動作可能的calculation
    private static int calculateSpawnAmount(FeedBackInfo info)
    {
        // Without a limit, one object is spawned per unit of Amount, so Amount 0 spawns nothing.
        if (info.LimitFeedback && (int) info.Amount > info.LimitAmount) return info.LimitAmount;
        return (int) info.Amount;
    }

    private static ulong calculateAmountPerFeedbackObject(FeedBackInfo info)
    {
        // Floor division gives each object's share; addLostCurrency handles the remainder.
        if (info.LimitFeedback && (int) info.Amount > info.LimitAmount) return (ulong) Mathf.Floor(info.Amount / (float) info.LimitAmount);
        return 1;
    }

    private static void addLostCurrency(FeedBackInfo info)
    {
        // Cash remainders go to soft currency and gold remainders to hard currency. With no limit,
        // or with Amount within the limit, nothing is added here.
        if (info.LimitFeedback && (int) info.Amount > info.LimitAmount)
        {
            if (info.Type == FeedBackInfo.FeedBackType.Cash)
                Singleton<Account>.Instance.SoftCurrency += ((int) (info.Amount % (ulong) info.LimitAmount));
            else if (info.Type == FeedBackInfo.FeedBackType.Gold)
                Singleton<Account>.Instance.HardCurrency += ((int) (info.Amount % (ulong) info.LimitAmount));
        }
    }

    private static Vector3 calculateUIPosition(RectTransform rTransform)
    {
        // The target's world position is the end point for every object in the batch.
        return rTransform.position;
    }

    /// <summary> 推算位置 </summary>
    /// <param name="position">原位置</param>
    /// <param name="offset"></param>
    /// <param name="doZ">要推到符合rotation值嗎</param>
    private static Vector3 randomizePosition(Vector3 position, float offset, bool doZ = false)
    {
        // Each axis is drawn uniformly within ±offset of the input; z is 0 unless doZ is set.
        var x = Random.Range(position.x - offset, position.x + offset);
        var y = Random.Range(position.y - offset, position.y + offset);
        var z = doZ ? Random.Range(position.z - offset, position.z + offset) : 0f;
        return new Vector3(x, y, z);
    }
    #endregion

    #region 演出準備
    /// <summary>
    /// Same steps as createCurrencyFeedbackObject, except the popped object is scaled to 2 × 2.
    /// </summary>
    private static GameObject createBoosterFeedbackObject(Vector3 _position,
                                                           Transform _parent,
                                                           Sprite _sprite,
                                                           FeedBackInfo _feedbackInfo)
    {
        var feedback = (_pool.Pop(_position, Quaternion.identity) as FeedBackObject).gameObject;
        feedback.transform.SetParent(_parent);
        feedback.GetComponent<UnityEngine.UI.Image>().sprite = _sprite;
        feedback.transform.localScale = new Vector3(2f, 2f, 1f);
        feedback.GetComponent<FeedBackObject>().addCallbacks(_feedbackInfo.OnDeploy, _feedbackInfo.OnTravel, _feedbackInfo.OnArrive);

        return feedback;
    }

    /// <summary>
    /// Pops a pooled object at the start position and parents it under this manager. It then swaps
    /// the sprite, resets the scale to 1 and registers the info's deploy, travel and arrive
    /// callbacks.
    /// </summary>
    private static GameObject createCurrencyFeedbackObject(Vector3 _position,
                                                           Transform _parent,
                                                           Sprite _sprite,
                                                           FeedBackInfo _feedbackInfo)
    {
        // 複製一個物件
        var feedback = (_pool.Pop(_position, Quaternion.identity) as FeedBackObject).gameObject;
        
        // 物件parent掛在自己這上
        feedback.transform.SetParent(_parent);

        // 物件的材質上feedback的圖片
        feedback.GetComponent<UnityEngine.UI.Image>().sprite = _sprite;

        // 物件的大小
        feedback.transform.localScale = new Vector3(1f, 1f, 1f);

        // 物件要上的feedback內裝滿的callback
        feedback.GetComponent<FeedBackObject>()
                .addCallbacks(_feedbackInfo.OnDeploy,
                              _feedbackInfo.OnTravel,
                              _feedbackInfo.OnArrive);

        return feedback;
    }

    #endregion
}
