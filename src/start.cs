/*
 * Start element holding the level's ball and the zaslonka sprite. Start uses the bball child when
 * it is active, otherwise the sball child. run fades zaslonka out over 0.3 s and deactivates it,
 * waits 0.7 s, then fades it back in and reactivates it; resetBall hands off to the chosen ball's
 * ball component.
 */
using UnityEngine;
using DG.Tweening;

public class start : element {

    public GameObject ball;
    public GameObject zaslonka;
    public SpriteRenderer srZaslonka;

	public void Start () {
        base.Start();
        this.ball = transform.FindChild("bball").gameObject;
        if (!this.ball.activeSelf)
            this.ball = transform.FindChild("sball").gameObject;

        zaslonka = transform.FindChild("zaslonka").gameObject;
        srZaslonka = zaslonka.GetComponent<SpriteRenderer>();
	}

    public void run() {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(srZaslonka.material.DOFade(0.0f, 0.3f).OnComplete(() => zaslonka.SetActive(false)));
        mySequence.AppendInterval(0.7f);
        mySequence.Append(srZaslonka.material.DOFade(1.0f, 0.3f).OnComplete(() => zaslonka.SetActive(true)));


    }

    public void resetBall() {
        ball bl = ball.GetComponent<ball>();
        bl.reset();
    }

}
