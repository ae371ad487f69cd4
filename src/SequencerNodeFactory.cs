/*
 * Turns one parsed node table into a GameObject named after the table's name. It adds the
 * SequencerNode subclass that matches the class string, then passes in the parameters table if
 * there is one.
 */
using UnityEngine;
using System.Collections;

public class SequencerNodeFactory {
    public static GameObject CreateNode (System.Collections.Hashtable table) {
        string name = (string) table["name"];
        string nodeClass = (string) table["class"];

        GameObject nodeObject = new GameObject(name);
        
        if (nodeClass == "Root") {
            nodeObject.AddComponent<SequencerRoot>();
        } else if (nodeClass == "Timer") {
            nodeObject.AddComponent<SequencerTimer>();
        } else if (nodeClass == "And") {
            nodeObject.AddComponent<SequencerAnd>();
        } else if (nodeClass == "Or") {
            nodeObject.AddComponent<SequencerOr>();
        } else if (nodeClass == "Character") {
            nodeObject.AddComponent<SequencerCharacter>();
        } else if (nodeClass == "Bonus") {
            nodeObject.AddComponent<SequencerBonus>();
        }

        SequencerNode node = nodeObject.GetComponent<SequencerNode>();
        
        // An unrecognised class string adds no node component, and null tells the graph to skip
        // this entry.
        if (node == null) {
            return null;
        }

        System.Collections.Hashtable parameters = (System.Collections.Hashtable) table["parameters"];
        
        if (parameters != null) {
            node.SetParameters(parameters);
        }
        
        return nodeObject;
    }
}
