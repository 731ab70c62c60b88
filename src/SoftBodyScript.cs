using System;
using UnityEngine;

[System.Serializable]
public class SoftBodyScript : MonoBehaviour {

	/// <summary>
	/// Multiplies every mesh vertex before the joint points are built, so 2 turns a vertex at
	/// (0.1,0,0) into (0.2,0,0).
	/// </summary>
	public float meshScale=1.0f;

	private MeshFilter filter;
	public GameObject ballObject;
	private UnityScript.Lang.Array ballList;	//list of the attachment points

	private UnityScript.Lang.Array groups = new UnityScript.Lang.Array();	//list of the vertex pairs already connected
	private bool found=false;
	private string done = string.Empty;

	private HingeJoint aJoint;
	private GameObject go;


    /// <summary>
    /// Order matters: the mesh is scaled and merged first, so the vertices and triangles read below
    /// are the final ones.
    /// </summary>
    public void Start () {
        links = 0;
        ballObject = new GameObject("ballObject");
        ballObject.AddComponent(typeof(UnityEngine.SphereCollider));
        SphereCollider ballSphere = ballObject.GetComponent(typeof(UnityEngine.SphereCollider)) as UnityEngine.SphereCollider;
        // A 0.02 radius keeps neighbouring points from pushing each other apart before the joints
        // settle.
        ballSphere.radius = 0.02f	;		//make the collider small
        ballObject.AddComponent(typeof(UnityEngine.Rigidbody));

        ballList = new UnityScript.Lang.Array();	//main ballarray
        forceBallSize();
        mergeVertices();      //merges points that are 10 cm close
        filter = (MeshFilter) gameObject.GetComponent(typeof(UnityEngine.MeshFilter));
        Mesh m = filter.mesh;
        int[] tris = m.triangles;
        Vector3[] v = m.vertices;


        trace("verts " + v.Length + " " + tris.Length);

        int t = 0;
        // ballList gets exactly one entry per vertex, so ballList[n] always belongs to vertex n; a
        // vertex near an existing point reuses that point instead of adding a new one.
        foreach (Vector3 vvv in v) {
            bool exist = false;
            foreach (GameObject sb in ballList) {
                if (Vector3.Distance(transform.TransformPoint(vvv), sb.transform.position) < 0.1f) { //check dupblicat
                    exist = true;
                    ballList.Add(sb);
                    break;
                }
            }

            if (!exist) {
                t++;
                // Vertices are local and are placed in world space, so each point starts where the
                // vertex is drawn.
                GameObject go = (GameObject)UnityEngine.Object.Instantiate(ballObject, transform.TransformPoint(vvv), Quaternion.identity);
                ballList.Add(go);
            }
        }



        // Each run of three indices is one triangle, and each of its three edges gets one joint.
        for (int i = 0; i < tris.Length; i = i + 3) {

            // in meshdata, all 3 indices belongs to one 'face'. we here connect the 3 vertices(ballobjects)
            // with the 3 combinations (triangle lines)
            //we ensure to not get duplicates by checking

            int p1 = tris[i];
            int base1 = tris[i];
            int base2 = tris[i + 1];
            int base3 = tris[i + 2];

            //connect triangle A AB
            done = string.Empty + Math.Min(p1, base2) + "_" + Math.Max(p1, base2);
            foreach (object e in groups) {
                if (object.Equals(e, done)) found = true;
            }
            if (!found) {
                connectBodys((GameObject)ballList[p1], (GameObject)ballList[base2]);
                groups.Add(done);
            }
            // found is a field, so it must be cleared after every check or the next edge would be
            // skipped.
            found = false;

            //connect triangle B BC
            done = string.Empty + Math.Min(base2, base3) + "_" + Math.Max(base2, base3);
            foreach (object e in groups) {
                if (object.Equals(e, done)) found = true;
            }
            if (!found) {
                connectBodys((GameObject)ballList[base2], (GameObject)ballList[base3]);
                groups.Add(done);
            }
            found = false;

            //connect triangle C CA
            done = string.Empty + Math.Min(base3, p1) + "_" + Math.Max(base3, p1);
            foreach (object e in groups) {
                if (object.Equals(e, done)) found = true;
            }
            if (!found) {
                connectBodys((GameObject)ballList[base3], (GameObject)ballList[p1]);
                groups.Add(done);
            }

            found = false;
        }

        print("softbody.Start : vert length " + v.Length + " tris :" + m.triangles.Length + " balllist :" + t + " links maade:" + links);
    }

    private int links;
	/// <summary>
	/// Adds a hinge on bodyA tied to bodyB's rigidbody; if bodyB has no rigidbody the hinge stays
	/// unconnected.
	/// </summary>
	public void connectBodys(GameObject bodyA, GameObject bodyB) {
        //its a hingejoint, can also e a spring or a string
        Joint aJoint = (HingeJoint)bodyA.AddComponent(typeof(UnityEngine.HingeJoint));
        links=links+1;
        if (aJoint) {
            Rigidbody rb = bodyB.rigidbody;
            if (rb) aJoint.connectedBody = rb;
        } else trace("failed joint");
    }

    /// <summary>
    /// Rebuilds the mesh every frame from the point positions, relative to point 1, which also sets
    /// this object's position.
    /// </summary>
    public void Update () {
        Mesh m = filter.mesh;
        Vector3[] v = m.vertices;
        GameObject go = (GameObject)ballList[1];			//use point A_PB0 as reference
        Vector3 center = go.rigidbody.position;
        transform.position = center;

        //change the vertices of the mesh to match their respective ballpositions
        for (int n=0;n<v.Length;n++) {
			// Skips vertices with no point so a short ballList does not throw.
			if(ballList.length>n){		//check if we have the balls
                go = (GameObject)ballList[n];
                v[n] = transform.InverseTransformPoint(go.rigidbody.position);
            }
        }

        m.vertices = v;
        // Bounds and normals must be rebuilt after moving vertices, or culling and lighting use
        // the old shape.
        m.RecalculateBounds();
        m.RecalculateNormals();
    }

    public void forceBallSize() // makes the balls realtive to the Mesh size
    {
        filter = (MeshFilter)GetComponent(typeof(UnityEngine.MeshFilter));
        Mesh m = filter.mesh;
        Vector3[] v = m.vertices;
        for (int n = 0; n < v.Length; n++) {
            v[n] = v[n] * meshScale;
        }
        m.vertices = v;

    }

    /// <summary>
    /// Any two vertices closer than 0.1 are paired, and triangle indices pointing at one are
    /// rewritten to the other; every vertex is compared with every other, so cost grows with the
    /// square of the count.
    /// </summary>
    public void mergeVertices()
    {
        filter = (MeshFilter)GetComponent(typeof(UnityEngine.MeshFilter));
        Mesh m = filter.mesh;
        Vector3[] verts = m.vertices;
        UnityScript.Lang.Array inds = new UnityScript.Lang.Array();
        UnityScript.Lang.Array indd = new UnityScript.Lang.Array();
        for (int n = 0; n < verts.Length; n++) {
            for (int i = 0; i < verts.Length; i++) {
                if ((n != i) && Vector3.Distance(verts[n], verts[i]) < 0.1f) {
                    if (i != n) {
                        inds.Add(i);
                        indd.Add(n);
                    }
                }
            }
        }

        int[] tris = m.triangles;
        for (int n = 0; n < tris.Length; n++) {
            for (int i = 0; i < inds.length; i++) {
                // With vertices 2 and 7 paired, an index 7 becomes 2 and an index 2 becomes 7, and
                // later pairs can rewrite an index again.
                if (tris[n] == (int)inds[i]) tris[n] = (int)indd[i];
            }
        }

        m.triangles = tris;


    }

    public void trace(object s) 		// easier than writing stuff like Debug.Log(orange.ToString()); all the time. Short is good
    { print(s);}
    public void Main() { }

}
