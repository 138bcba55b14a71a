/*
 * Labels and wires a group of level buttons and animates them popping in or collapsing. Start
 * gives each button a two-digit label and a click handler that passes its level index to
 * CreateLevel, and OpenButton staggers an elastic scale-up, then collapses the group again if it
 * is not the saved target map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapGroup : MonoBehaviour {
    public int thisGroupNumber;
    public int GroupId;
    public GameObject ButtonGroup;
    public GameObject[] Buttons;

    private void Start() {
        AdUtils.loadInterstitialAdBetweenScreens(this.gameObject.name);
        for (int z = 0; z < Buttons.Length; z++) {
            // Labels are one-based and offset by the group: thisGroupNumber 10 labels the first
            // button "11", while its click passes the zero-based 10.
            Buttons[z].transform.GetComponentInChildren<Text>().text = (1 + z + thisGroupNumber).ToString("00");
            // Per-iteration copies are captured because every lambda would otherwise read the
            // single loop variable z after the loop ends, when it equals Buttons.Length.
            int tmpNum = z + thisGroupNumber;
            GameObject tmpButton = Buttons[z];
            Buttons[z].transform.GetComponent<Button>().onClick.AddListener(() => CreateLevel.instance.EnterTheLevel(tmpNum, tmpButton));
        }
    }

    public IEnumerator OpenButton() {
        StopCoroutine("CloseButton");
        yield return new WaitForEndOfFrame();

        for (int z = 0; z < Buttons.Length; z++) {
            Buttons[z].transform.localScale = Vector3.zero;
            LeanTween.cancel(Buttons[z]);
        }
        yield return new WaitForEndOfFrame();

        for (int z = 0; z < Buttons.Length; z++) {
            LeanTween.scale(Buttons[z], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
            // Spreads the starts over 0.3 s in total: with 6 buttons, each begins 0.05 s after the
            // previous one.
            yield return new WaitForSeconds(0.3f / Buttons.Length);
        }

        yield return new WaitForSeconds(0.5f);

        if (TechMgr.Datastore.GameDb.targetMapID != GroupId && gameObject.activeSelf) {
            StartCoroutine(CloseButton());
        }
    }

    public IEnumerator CloseButton() {
        StopCoroutine("OpenButton");
        yield return new WaitForEndOfFrame();

        for (int z = 0; z < Buttons.Length; z++) {
            LeanTween.cancel(Buttons[z]);
            Buttons[z].transform.localScale = Vector3.zero;
        }
    }

    public void FastOpenButton() {
        for (int z = 0; z < Buttons.Length; z++) {
            Buttons[z].transform.localScale = Vector3.one;
        }
    }
}
