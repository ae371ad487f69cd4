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
        // Fires every frame after the delay, since accum keeps growing.
        if (accum > delay) {
            TriggerOutput ("fire");
        }
    }

    public override void SetParameters (System.Collections.Hashtable parameters) {
        // Delay is required; a missing parameter throws.
        delay = float.Parse(parameters["delay"].ToString());
    }
}
