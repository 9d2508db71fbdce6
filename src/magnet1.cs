/*
 * Magnet element that pushes or pulls through a PointEffector2D whose force starts at mforce. The
 * effector and the collider stay off until onLevelStart, so nothing is moved while the level is
 * being arranged. When polus is set, the name of the entering object picks the force's sign.
 */
using UnityEngine;

public class magnet1 : element {

    public float mforce=-5.0f;
    public string polus=string.Empty;

    private PointEffector2D pe;
    private PolygonCollider2D pc;

    public void Start() {
        base.Start();
        pe=GetComponent<PointEffector2D>();
        pe.forceMagnitude = mforce;
        pe.enabled = false;
        pc = GetComponent<PolygonCollider2D>();
        pc.enabled = false;
    }

	void Update () {
	
	}

    public override void onLevelStart() {
        DebugLog("onLevelStart");
        pe.enabled = true;
        pc.enabled = true;
    }

    public override void OnTriggerEnter2D(Collider2D other) {
        DebugLog("OnTriggerEnter2D "+other.name);
        base.OnTriggerEnter2D(other);
        // Example with mforce -5: for polus "S", sball1 sets +5 and sball2 sets -5; for polus "N",
        // sball1 sets -5 and sball2 sets +5. The force keeps its last value until another such
        // ball enters.
        if (polus != string.Empty) {
            if (other.name.Contains("sball1") && polus == "S")
                pe.forceMagnitude = Mathf.Abs(mforce);

            if (other.name.Contains("sball1") && polus != "S")
                pe.forceMagnitude = -Mathf.Abs(mforce);

            if (other.name.Contains("sball2") && polus == "N")
                pe.forceMagnitude = Mathf.Abs(mforce);

            if (other.name.Contains("sball2") && polus != "N")
                pe.forceMagnitude = -Mathf.Abs(mforce);
        }
    }

}
