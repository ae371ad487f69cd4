using System.Collections;
using UnityEngine;

public class SequencerTimer : SequencerNode {
    public float delay;
    private float accum;

    void Start () {
    }

    // Update is called once per frame
    void Update () {
        accum += Time.deltaTime;
        // Fires once after the delay, then the node turns itself off.
        if (accum > delay) {
            TriggerOutput ("fire");
            enabled = false;
        }
    }

    public override void SetParameters (System.Collections.Hashtable parameters) {
        // Delay is required; a missing parameter throws.
        delay = float.Parse(parameters["delay"].ToString());
    }
}
