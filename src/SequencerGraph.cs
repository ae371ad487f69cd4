/*
 * Builds and runs a level's event graph from plist text. LoadFromString creates an exit node,
 * creates each listed node through the factory and attaches them disabled under this object. It
 * then wires each node's named inputs to other nodes' outputs. Each character node's "dead" output
 * also feeds a fresh exit input, so the exit can fire only after every character has died. The
 * first root node found is enabled, and from there nodes enable one another through their outputs.
 * Disabling the graph records which nodes were running, and OnEnable restarts them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SeltaVio;

public class SequencerGraph : MonoBehaviour {
    private Hashtable nodes;
    private SequencerRoot rootNode;
    private List<SequencerNode> disabledNodes;

    void Awake()
    {
        disabledNodes = new List<SequencerNode>();
    }

    public ICollection GetNodes () {
        return nodes.Values;
    }

    public SequencerNode GetNode(string name) {
        return (SequencerNode) nodes[name];
    }

    public SequencerNode AttachNodeObject(GameObject nodeObject) {
        SequencerNode node = nodeObject.GetComponent<SequencerNode>();
        node.transform.parent = this.transform;
        // Nodes start disabled so that their Start does not run until the root step or an upstream
        // output turns them on.
        node.enabled = false;
        // Nodes are keyed by GameObject name, so a duplicate name replaces the earlier entry.
        nodes[nodeObject.name] = node;
        return node;
    }

    public List<SpawnObjectPoint> GetBonusSpawnPoints()
    {
        List<SpawnObjectPoint> spawns = new List<SpawnObjectPoint>();

        Level level = this.GetComponent<Level>();
        foreach (SequencerNode node in nodes.Values)
        {
            SequencerBonus bonusNode = node as SequencerBonus;
            if (bonusNode != null)
            {
                SpawnObjectPoint point = level.GetObjectSpawnPoint(bonusNode.GetSpawnPoint());
				if(point!=null) 
				{
                	spawns.Add(point);
            	}
			}
        }

        return spawns;
    }

    public void LoadFromString(string text)
    {
        Hashtable graph = new Hashtable();

        // The parsed table should hold a "nodes" list of node tables with name, class, parameters
        // and inputs.
        PListManager.ParsePListFromString(text, ref graph);

        nodes = new Hashtable();

        GameObject exitObject = new GameObject("exit");
        exitObject.AddComponent<SequencerExit>();
        SequencerExit exitNode = (SequencerExit) AttachNodeObject(exitObject);

        ArrayList nodeList = (ArrayList) graph["nodes"];
        foreach (Hashtable nodeTable in nodeList)
        {
            GameObject newNodeObject = SequencerNodeFactory.CreateNode(nodeTable);

            if (newNodeObject != null)
            {
                SequencerNode node = AttachNodeObject(newNodeObject);

                if (rootNode == null)
                {
                    rootNode = node as SequencerRoot;
                }

                SequencerCharacter characterNode = node as SequencerCharacter;

                if (characterNode != null)
                {
                    SequencerConnector conn = OutputConnector(node, "dead");
                    // The static counter gives each exit input a distinct name, such as input_1
                    // and input_2, and keeps counting across loads.
                    SequencerConnector input = exitNode.AddInputConnector("input_" + (++uniqId));
                    conn.connectTo(input);
                }
            }
        }
      
        // A second pass is needed because an input can name a source node that appears later in
        // the list.
        foreach (Hashtable nodeTable in nodeList) 
        {
            string nodeName = (string) nodeTable["name"];
            SequencerNode node = (SequencerNode) nodes[nodeName];
            ArrayList inputs = (ArrayList) nodeTable["inputs"];
            // A node the factory rejected has no entry, and its connections are skipped.
            if (node != null && inputs != null)
            {
                foreach (string input in inputs)
                {
                    // An input string splits on ':' and '.' into the local input name, the source
                    // node and its output. For example, "in : timer1.fire" gives in, timer1 and
                    // fire.
                    string[] podInfo = ConnectionComponents(input);
                    string targetConnectorName = podInfo[0];
                    SequencerConnector targetConnector = InputConnector(node, targetConnectorName);
                    SequencerNode targetNode = (SequencerNode) nodes[podInfo[1]];
                    // Connections from unknown source nodes are dropped without any message.
                    if (targetNode == null)
                        continue;
                    // Connectors are made on demand, so names need no declaring beforehand, and a
                    // repeated name reuses the same connector.
                    SequencerConnector sourceConnector = OutputConnector(targetNode, podInfo[2]);
                    sourceConnector.connectTo(targetConnector);
                }
            }
        }

        if (rootNode!=null) {
            // Enabling the root runs its Start, which fires its "start" output and begins the
            // chain.
            rootNode.enabled = true;
        }
    }

    private string[] ConnectionComponents(string connection)
    {
        string[] delimiters = new string[] { ":", "." };
        string[] podinfo = connection.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < podinfo.Length; i++)
        {
            podinfo[i] = podinfo[i].Trim();
        }
        return podinfo;
    }

    private SequencerConnector InputConnector(SequencerNode node, string connectorName) {
        SequencerConnector conn = (SequencerConnector) node.inputs[connectorName];
        if (conn != null)
        {
            return conn;
        }

        conn = node.AddInputConnector(connectorName);
        return (conn);
    }

    private SequencerConnector OutputConnector(SequencerNode node, string connectorName) {
        SequencerConnector conn = (SequencerConnector) node.outputs[connectorName];
        
		if (conn!=null) {
            return conn;
        }

        conn = node.AddOutputConnector(connectorName);
        return conn;
    }

    void OnEnable()
    {
        foreach (SequencerNode node in disabledNodes)
        {
            node.enabled = true;
        }
        disabledNodes.Clear();
    }

    void OnDisable()
    {
        // A list that is not empty means an earlier disable was never undone by OnEnable.
        if (disabledNodes.Count!=0) {
            Debug.LogWarning("Sequencer Graph: Already have disabled nodes!");
        }
        // Only running nodes are recorded, so OnEnable does not start nodes that were still
        // waiting on their inputs.
        foreach (SequencerNode node in nodes.Values)
        {
            if (node.enabled)
            {
                node.enabled = false;
                disabledNodes.Add(node);
            }
        }
    }  

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Shared by all graphs because it is static.
    /// </summary>
    private static int uniqId = 0;
}
