/*
 * Reports the level as won when the graph first enables this node.
 */
using UnityEngine;

public class SequencerExit : SequencerNode {
    void Start () {
        Managers.Game.LevelWon();
    }
}
