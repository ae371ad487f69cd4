/*
 * Spawns on-screen feedback as children of a HUD panel that Start instantiates under the main
 * camera: rising, fading bonus counters and score labels, plus glow and shake components copied
 * from template objects. Score labels come from per-color pools of inactive objects that grow on
 * demand and are deactivated, not destroyed, when their fade ends. Between BeginScoreFeedback and
 * EndScoreFeedback, scores are queued as hashtables, then shown one by one with random jitter and
 * staggered delays. Start must run before any feedback call, because the panel and pools are
 * created there.
 */
using UnityEngine;
using System;
using System.Collections;

public class FXManager : MonoBehaviour
{
    public GameObject impactMissFX;
    public GameObject impactMissFXBig;
    public GameObject impactFX;
    public GameObject impactFXBig;
    public GameObject explosionFX;
    public GameObject featherExplosionFX;
    public GameObject nitrogenFX;
    public GameObject acideFX;
    public GameObject pelletFX;
    public GameObject candyFX;
    public GameObject KOFX;
    public GameObject chargingAlert;
    public GameObject introAttackAlert;
    public GameObject introMotivateAlert;
    public GameObject introRallyAlert;
    public GameObject warningAlert;
    public GameObject visorFX;
    public GameObject tazerFX;
    public GameObject clawFX;
    public GameObject glowInGameFX;
    public GameObject glowMenuFX;
    public GameObject shakeChewingGum;
    public GameObject shakeGolf;
    public GameObject shakeTennis;

    public GameObject shakeBillard;

    public GameObject shakeBaseball;

    public int ScoreBorderThickness=2;
    public Color ScoreBorderColor=Color.red;
    /// <summary>
    /// Parent of every spawned feedback object, loaded from the "HUD/GFXPanel" resource in Start.
    /// </summary>
    GameObject gfxPanel;
    public GameObject candyGainFX;
    public GameObject batteryGainFx;

    public GameObject bronzeScorePrefab;
    public GameObject silverScorePrefab;
    public GameObject goldScorePrefab;
    public GameObject scoreLabelPrefab;

    /// <summary>
    /// A pooled label is free for reuse while it is inactive. Pools only grow and never shrink.
    /// </summary>
    ArrayList bronzeScorePool;
    ArrayList silverScorePool;
    ArrayList goldScorePool;

    /// <summary>
    /// True from BeginScoreFeedback until EndScoreFeedback. While it is set, AddScoreFeedback
    /// queues into groupedScores instead of displaying.
    /// </summary>
    bool groupScoreFeedback = false;
    ArrayList groupedScores;

    public float blinkBlankTime = 0.05f;
    public float initialBlinkWindow = 1;
    public float blinkDuration = 3;
    public float blinkTimeDecreaseFactor = 0.5f;

    // Use this for initialization
    void Start()
    {
        gfxPanel = (GameObject)Instantiate(Resources.Load("HUD/GFXPanel"));
        GameObject mainCam = GameObject.Find("Main Camera");
        // Parenting under the camera makes the panel and everything spawned on it follow the view.
        gfxPanel.transform.parent = mainCam.transform;

        groupedScores = new ArrayList();
        // initialize score pools
        InitializeScorePools();
    }

    /// <summary>
    /// Spawns the prefab on the panel with no tween and no cleanup, so the caller owns the returned
    /// object.
    /// </summary>
    GameObject AddFxFeedback(GameObject feedback, Vector3 position)
    {
        GameObject fxPop = NGUITools.AddChild(gfxPanel, feedback);
        fxPop.transform.localPosition = position;
        return fxPop;
    }

    void DestroyBonusFeedback(UITweener tweener)
    {
        Destroy(tweener.gameObject);
    }

    /// <summary>
    /// Only candy and battery map to a prefab, and any other type returns without spawning. The
    /// spawned object rises to local y 2.5, fades during its last 1.5 s, and then destroys itself.
    /// </summary>
    public void AddBonusFeedback(Bonus.BonusType bonusType, int count, Vector3 position)
    {
        GameObject prefab = null;
        switch (bonusType)
        {
            case Bonus.BonusType.candy:
                prefab = candyGainFX;
                break;
            case Bonus.BonusType.battery:
                prefab = batteryGainFx;
                break;
        }

        if (prefab == null)
        {
            return;
        }

        GameObject fxPop = NGUITools.AddChild(gfxPanel, prefab);
        fxPop.transform.localPosition = position;
        // Scale grows with depth: z 512 gives 1.5, and z 256 gives 0.75.
        float scale = 1.5f * position.z / 512f;
        fxPop.transform.localScale = new Vector3(scale, scale, 1f);

        TweenPosition pos = fxPop.AddComponent<TweenPosition>();
        pos.from = fxPop.transform.localPosition;
        pos.to = new Vector3(fxPop.transform.localPosition.x, 2.5f, fxPop.transform.localPosition.z);
        // A higher start means a shorter rise. Starting at y 0.5 gives 3 s, so the fade begins at
        // 1.5 s.
        pos.duration = 3.5f - fxPop.transform.localPosition.y;
        pos.enabled = true;

        TweenAlpha alpha = fxPop.AddComponent<TweenAlpha>();
        alpha.delay = pos.duration - 1.5f;
        alpha.duration = 1.5f;
        alpha.enabled = true;
        alpha.from = 1;
        alpha.to = 0;
        // Bonus objects are not pooled, so finishing the fade destroys them.
        alpha.onFinished += DestroyBonusFeedback;

        // The prefab must have a child named "GainLabel" carrying a UILabel.
        UILabel candyLabel = fxPop.transform.Find("GainLabel").GetComponent<UILabel>();
        candyLabel.text = string.Empty+count;

    }

    public void AddCandyFeedback(int numberOfCandies, Vector3 position)
    {
        AddBonusFeedback(Bonus.BonusType.candy, numberOfCandies, position);
    }

    public void AddBatteryFeedback(int numberOfBatteries, Vector3 position)
    {
        AddBonusFeedback(Bonus.BonusType.battery, numberOfBatteries, position);
    }

    public void BeginScoreFeedback()
    {
        // if no score feedback during replay, return
        if (Managers.Game.currentLevelComponent.RedecorationMode)
            return;

        // Until EndScoreFeedback, scores are queued rather than shown.
        groupScoreFeedback = true;
    }


    // delay the score so that they are not displayed at the same moment
    IEnumerator AddScoreFeedbackAfterDelay(Hashtable hash, float delay)
    {
        Vector3 position = (Vector3)(hash["position"]);
        // Each axis moves by up to ±1. The two insideUnitCircle calls draw separate random points.
        position.x += 1 * UnityEngine.Random.insideUnitCircle.x;
        position.y += 1 * UnityEngine.Random.insideUnitCircle.y;
        yield return new WaitForSeconds(delay);
        // The keys and casts must match what AddScoreFeedback stores.
        DoAddScoreFeedback((int)hash["value"], position, (ScoreColor)hash["color"], (bool)hash["glow"]);
    }

    public void EndScoreFeedback()
    {
        // if no score feedback during replay, return
        if (Managers.Game.currentLevelComponent.RedecorationMode)
            return;

        // The first label waits 0.01 s, and each later one adds a random 0 to 0.25 s, for example
        // 0.01, 0.19, 0.30.
        float time = 0.01f;
        groupScoreFeedback = false;
        foreach (Hashtable hash in groupedScores)
        {
            StartCoroutine(AddScoreFeedbackAfterDelay(hash, time));
            time += UnityEngine.Random.value * 0.25f;
        }
        // Clearing is fine here because each started coroutine already holds its own hashtable.
        groupedScores.Clear();
    }

    /// <summary>
    /// Prewarms 6 bronze, 2 silver and 2 gold inactive labels. The capacity passed to each list
    /// doubles as the prewarm count.
    /// </summary>
    public void InitializeScorePools()
    {
        bronzeScorePool = new ArrayList(6);
        silverScorePool = new ArrayList(2);
        goldScorePool = new ArrayList(2);
        for (int i = 0; i < bronzeScorePool.Capacity; ++i)
        {
            GameObject score = NGUITools.AddChild(gfxPanel, bronzeScorePrefab);
            score.SetActive(false);
            bronzeScorePool.Add(score);
        }
        for (int i = 0; i < silverScorePool.Capacity; ++i)
        {
            GameObject score = NGUITools.AddChild(gfxPanel, silverScorePrefab);
            score.SetActive(false);
            silverScorePool.Add(score);
        }
        for (int i = 0; i < goldScorePool.Capacity; ++i)
        {
            GameObject score = NGUITools.AddChild(gfxPanel, goldScorePrefab);
            score.SetActive(false);
            goldScorePool.Add(score);
        }
    }

    /// <summary>
    /// Returns the first inactive entry. If every entry is active, it creates one more, adds it to
    /// the pool and returns it still inactive. For example, a seventh bronze request while six are
    /// showing grows the pool to 7.
    /// </summary>
    public GameObject AvailableScore(ArrayList pool, GameObject prefab)
    {
        for (int i = 0; i < pool.Count; ++i)
        {
            GameObject score = pool[i] as GameObject;
            if (!score.activeSelf)
                return score;
        }
        GameObject newScore = NGUITools.AddChild(gfxPanel, prefab);
        newScore.SetActive(false);
        pool.Add(newScore);
        return newScore;
    }

    /// <summary>
    /// Any color other than the three listed yields null.
    /// </summary>
    public GameObject AvailableScoreForColor(ScoreColor color)
    {
        switch (color)
        {
            case ScoreColor.BRONZE:
                return AvailableScore(bronzeScorePool, bronzeScorePrefab);
            case ScoreColor.SILVER:
                return AvailableScore(silverScorePool, silverScorePrefab);
            case ScoreColor.GOLD:
                return AvailableScore(goldScorePool, goldScorePrefab);
        }
        return null;
    }

    /// <summary>
    /// Hides rather than destroys, so AvailableScore can hand the label out again.
    /// </summary>
    public void DeactivateScore(UITweener tweener)
    {
        tweener.gameObject.SetActive(false);
    }

    public void DoAddScoreFeedback(int val, Vector3 position, ScoreColor color, bool glow)
    {
        GameObject fxPop = AvailableScoreForColor(color);
        // Activating marks the label as taken, so AvailableScore skips it until DeactivateScore
        // hides it.
        fxPop.SetActive(true);
        fxPop.transform.localPosition = position;
        UILabel scoreLabel = fxPop.GetComponent<UILabel>();
        scoreLabel.text = string.Empty + val;
        // A reused label ended its last fade at alpha 0, so it is restored here.
        scoreLabel.alpha = 1;
        if (glow)
        {
            scoreLabel.effectStyle = UILabel.Effect.Outline;
            scoreLabel.effectColor = ScoreBorderColor;
            scoreLabel.effectDistance = new Vector2(ScoreBorderThickness, ScoreBorderThickness);
        }
        else
        {
            scoreLabel.effectStyle = UILabel.Effect.None;
        }

        // Unlike the bonus scale, this one reads world z. A world z of 512 gives a scale of 30.
        float scale = 30f * fxPop.transform.position.z / 512f;
        scoreLabel.transform.localScale = new Vector3(scale, scale, 1f);


        // Pooled prefabs must already carry TweenPosition and TweenAlpha. Reusing them keeps
        // components from piling up on recycled labels.
        TweenPosition pos = fxPop.GetComponent<TweenPosition>();
        pos.enabled=true;
        pos.from = fxPop.transform.localPosition;
        pos.to = new Vector3(fxPop.transform.localPosition.x, 2.5f, fxPop.transform.localPosition.z);
        pos.duration=3.5f - fxPop.transform.localPosition.y;
        // Clears the receiver callbacks so nothing left from earlier use fires when this tween
        // ends.
        pos.eventReceiver = null;
        pos.callWhenFinished = null;
        // Reset restarts the tween from its beginning, which a recycled label needs.
        pos.Reset();

        TweenAlpha alpha = fxPop.GetComponent<TweenAlpha>();
        alpha.enabled=true;
        alpha.delay =pos.duration- 1.5f;
        alpha.duration=1.5f;
        alpha.eventReceiver = null;
        alpha.callWhenFinished = null;
        // Assigned, not added, so a reused label keeps a single handler.
        alpha.onFinished = DeactivateScore;
        alpha.Reset();

    }

    /// <summary>
    /// Shows a score immediately, or queues it while grouping is on.
    /// </summary>
    public void AddScoreFeedback(int val, int combo, Vector3 position, ScoreColor color, bool glow)
    {
        // if no score feedback during replay, return
        if (Managers.Game.currentLevelComponent.RedecorationMode)
            return;

        if (groupScoreFeedback)
        {
            // These keys are read back by AddScoreFeedbackAfterDelay.
            Hashtable score = new Hashtable();
            score["position"] = position;
            score["value"] = val;
            score["color"] = color;
            score["glow"] = glow;
            groupedScores.Add(score);
        }
        else
        {
            DoAddScoreFeedback(val, position, color, glow);
        }
    }
    
    /// <summary>
    /// Picks the template whose Shake settings are copied for the current projectile. Unlisted
    /// types return null, which means no shake.
    /// </summary>
    public GameObject projectileShakeFxPrefab(ProjectileType projectileType)
    {
        switch(projectileType)
        {
            case ProjectileType.prefabChewingBullet:
                return shakeChewingGum;
                
            case ProjectileType.golf:
                return shakeGolf;
                
            case ProjectileType.tennis:
                return shakeTennis;
                
            case ProjectileType.billard:
                return shakeBillard;
                
            case ProjectileType.baseball:
                return shakeBaseball;
                
            default:
                return null;
        }
    }
    /// <summary>
    /// Each component is added only if absent, so repeated calls do not stack. The glow copies
    /// color and curve time from the glowInGameFX template. A shake is added only to a Destructible
    /// with life points above zero, using the slingshot's current projectile.
    /// </summary>
    public void AddGlowInGameFx(GameObject go, bool recurseOnChildren)
    {
        if (go.GetComponent<Glow>() == null)
        {
            Glow glowInGameFxGlow = glowInGameFX.GetComponent<Glow>();
            Glow goGlow = go.AddComponent<Glow>();
            goGlow.recursive = recurseOnChildren;
            goGlow.glowColor = glowInGameFxGlow.glowColor;
            goGlow.glowCurveTime = glowInGameFxGlow.glowCurveTime;
            goGlow.Init();
        }
        if (go.GetComponent<Shake>() == null)
        {   
            Destructible d = go.GetComponent<Destructible>();
            if (d && d.lifePoints > 0)       
            {
                ProjectileType projectileType = Managers.Game.controls.slingshotComponent.currentProjectile;
                GameObject prefab = projectileShakeFxPrefab(projectileType);
                // Without a template no Shake is added, so a later call will try again.
                if (prefab)
                {
                    Shake projectileShake = prefab.GetComponent<Shake>();
                    Shake shake = go.AddComponent<Shake>();
                    shake.shakeIntensity = projectileShake.shakeIntensity;
                    shake.duration = projectileShake.duration;   
                }
            }
        }
    }
    
    /// <summary>
    /// This glow is not recursive. The delegate is attached only when the Glow is newly added, so
    /// it is ignored for objects that already glow.
    /// </summary>
    public void AddGlowMenuFx(GameObject go, Glow.AnimationFinishedDelegate del = null)
    {
        if (go.GetComponent<Glow>() == null)
        {
            Glow glowMenuFxGlow = glowMenuFX.GetComponent<Glow>();
            Glow goGlow = go.AddComponent<Glow>();
            goGlow.glowColor = glowMenuFxGlow.glowColor;
            goGlow.glowCurveTime = glowMenuFxGlow.glowCurveTime;
            goGlow.Init();
            if (del != null)
                goGlow.animationFinished += del;
        }
    }
}
