/*
 * Sets up a level straight from inspector values. It spawns the managers prefab and three score
 * label prefabs at its own position, then configures Managers.Game with the tier, environment,
 * level and sequencer indices. It starts gameplay on the first Update. Init is called from both
 * Awake and Start but runs only once.
 */
using UnityEngine;

public class LDTest : MonoBehaviour
{
    private bool started;
    private bool levelInit;

    public int tierIdx;
    public int environnementIdx;
    public int levelIdx;

    public GameObject managersObject;

    public GameObject scoreLabelBronze;
    public GameObject scoreLabelSilver;
    public GameObject scoreLabelGold;

    /// <summary>
    /// When left unchanged, -1 is passed straight to SetSequencerFileIndex.
    /// </summary>
    public int sequencerFileIdx = -1;

    private void Awake()
    {
        this.Init();
    }

    private void Start()
    {
        this.Init();
    }

    private void Init()
    {
        // Awake runs before Start, so the call from Start normally returns here.
        if (this.started)
        {
            return;
        }

        Vector3 position = this.gameObject.transform.position;

        Instantiate(this.managersObject, position, Quaternion.identity);

        GameObject bronzeLabel = (GameObject)Instantiate(this.scoreLabelBronze, position, Quaternion.identity);
        GameObject silverLabel = (GameObject)Instantiate(this.scoreLabelSilver, position, Quaternion.identity);
        GameObject goldLabel = (GameObject)Instantiate(this.scoreLabelGold, position, Quaternion.identity);

        // Instantiate adds a "(Clone)" suffix to copy names, so fixed names are set instead.
        bronzeLabel.name = "ScoreLabelBronze";
        silverLabel.name = "ScoreLabelSilver";
        goldLabel.name = "ScoreLabelGold";

        Debug.LogError("LDTEST : " + this.tierIdx + "/" + this.environnementIdx + "/" + this.levelIdx + "/" + this.sequencerFileIdx);

        // These calls come only after the managers prefab has been spawned above.
        Managers.Game.skipStart = true;
        Managers.Game.SetDifficulty(this.tierIdx, this.environnementIdx, this.levelIdx);
        Managers.Game.SetSequencerFileIndex(this.sequencerFileIdx);

        this.started = true;
    }

    private void Update()
    {
        // The level is started on the first Update only, after Init has already run in Awake.
        if (this.levelInit)
        {
            return;
        }

        // The gameplay state is set first, then InitLevel, then LevelStart.
        Managers.Game.SetState(typeof(GameplayState));
        Managers.Game.InitLevel();
        Managers.Game.LevelStart();

        this.levelInit = true;
    }
}
