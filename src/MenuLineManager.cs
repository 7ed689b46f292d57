using UnityEngine;
using System.Collections.Generic;

/**<summary>
 * Helper class to render the ropes on the hanging levelselection boards
 * We use a linerenderer here and a distance joint
 * </summary>
 */
public class MenuLineManager : MonoBehaviour
{
    
    /** <value> Refernece to the material to use for the linerenderer</value>*/
    public Material lineMaterial;

    /** <value> Width of the rope </value>*/
    public float lineWidth = 5f;
    
    //Cached referenced
    private List<DistanceJoint2D> joints = new List<DistanceJoint2D>();
    private List<LineRenderer> lines = new List<LineRenderer>();
    private List<Transform> jointTransforms = new List<Transform>();
    private List<Transform> jointConnectedTransforms = new List<Transform>();

    /** <summary>Initialize </summary> */
    void Start()
    {
        //clear lists
        joints.Clear();
        lines.Clear();
        jointTransforms.Clear();
        jointConnectedTransforms.Clear();

        //Get holders
        joints = new List<DistanceJoint2D>(transform.parent.GetComponentsInChildren<DistanceJoint2D>());

        //Initialize all lines
        foreach (DistanceJoint2D dj in joints)
        {
            // Auto distance is turned off so the rope length set on the joint stays fixed.
            dj.autoConfigureDistance = false;

            GameObject go = new GameObject("line_" + dj.gameObject.name);
            LineRenderer lr = go.AddComponent<LineRenderer>();
            go.transform.parent = transform;

            lr.material = lineMaterial;
            lr.SetWidth(lineWidth, lineWidth);
            lines.Add(lr);
            jointTransforms.Add(dj.transform);
            // Every joint needs a connectedBody, otherwise this throws and later lines are
            // skipped.
            jointConnectedTransforms.Add(dj.connectedBody.transform);
        }

    }

	//Update positions
    void Update()
    {
        // The four lists share one index, so they must stay the same length and order.
        for (int i = 0; i < joints.Count; i++)
        {
            SetLinePosition(lines[i], joints[i], jointTransforms[i], jointConnectedTransforms[i]);
        }
    }

	//Sets the line from position x to position x
    private void SetLinePosition(LineRenderer lr, DistanceJoint2D joint, Transform jointTransform, Transform jointConnectedTransform)
    {
        var p1 = jointTransform.TransformPoint(joint.anchor);
        var p2 = jointConnectedTransform.TransformPoint(joint.connectedAnchor);
        // z is fixed at -1 to keep the rope in front of the boards at z 0.
        lr.SetPosition(0, new Vector3(p1.x, p1.y, -1));
        lr.SetPosition(1, new Vector3(p2.x, p2.y, -1));
    }
}
