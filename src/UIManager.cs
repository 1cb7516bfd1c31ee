/*
 * Runs a Unity menu screen. On start, a coroutine types the title one letter at a time and then
 * slides the button group away with iTween. CallStart hides the title, slides both panels in and
 * brings the buttons back, and EndGame slides the panels back out. Total playtime is kept in
 * PlayerPrefs under four integer keys, added to and carried on each call. Infocall formats those
 * totals and the stored best time into TextMesh labels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject move1;
    public GameObject move2;
    public GameObject names;
    public GameObject bts;
    public GameObject a1;
    public GameObject a2;
    int th;
    int tm;
    int ts;
    int tms;

    /// <summary>
    /// EndGame returns the panels to m1 and m2; m3 starts with a fixed value, but Start replaces it
    /// with the buttons' scene position.
    /// </summary>
    Vector3 m1 = new Vector3(-4.929967f, 0, 0);
    Vector3 m2 = new Vector3(0, -1.824104f, 0);
    Vector3 m3 = new Vector3(0, -6.75f, 0);

    public GameObject info;
    public GameObject info2;

    /// <summary>
    /// Hides the title, slides both panels to (-0.5, 0, 0) over one second and returns the buttons
    /// to the position Start saved in m3.
    /// </summary>
    public void CallStart ()
    {
        names.SetActive(false);
        iTween.MoveTo(move1, new Vector3(-0.5f, 0, 0), 1);
        iTween.MoveTo(move2, new Vector3(-0.5f, 0, 0), 1);
        iTween.MoveTo(bts, m3, 1);
    }

    IEnumerator Sta ()
    {
        yield return new WaitForSeconds(0.5f);
    }

    public void EndGame ()
    {
        iTween.MoveTo(move1, m1, 1);
        iTween.MoveTo(move2, m2, 1);
    }

    void Start ()
    {
        Startss ();
        // This runs after Opening has started but before its first wait ends. It records the
        // buttons' position before they slide to (0, 0, -15), and CallStart moves them back here.
        m3 = bts.transform.position;
    }

    public void Startss ()
    {
        StartCoroutine (Opening ());
    }

    IEnumerator Opening ()
    {
        // Clearing the text before the first wait stops the label from showing earlier text; it
        // stays inactive until that wait ends.
        names.GetComponent<Text>().text = string.Empty;
        yield return new WaitForSeconds(0.5f);
        names.SetActive(true);
        names.GetComponent<Text>().text = "s";
        yield return new WaitForSeconds(0.2f);
        names.GetComponent<Text>().text = "su";
        yield return new WaitForSeconds(0.2f);
        names.GetComponent<Text>().text = "sur";
        yield return new WaitForSeconds(0.2f);
        names.GetComponent<Text>().text = "surv";
        yield return new WaitForSeconds(0.2f);
        names.GetComponent<Text>().text = "survi";
        yield return new WaitForSeconds(0.2f);
        names.GetComponent<Text>().text = "surviv";
        yield return new WaitForSeconds(0.2f);
        names.GetComponent<Text>().text = "survive";
        yield return new WaitForSeconds(0.2f);
        // The buttons slide away only after the last letter has been shown for 0.2 seconds.
        iTween.MoveTo(bts, new Vector3(0, 0, -15), 1.5f);
    }

    public void Teset ()
    {
        Debug.Log ("chekckekeckekw");
    }

    public void QuitYes ()
    {
        Application.Quit ();
    }

    /// <summary>
    /// Missing keys read as 0, so the first call starts from zero. Carries go from hundredths to
    /// seconds to minutes to hours, and that order lets one overflow pass into the next. For
    /// example, stored 0:59:59.90 plus (0, 0, 15) gives tms 105, then 1:00:00.05.
    /// </summary>
    public void TotalPlaytime (int m, int s, int ms)
    {
        th = PlayerPrefs.GetInt ("th");
        tm = PlayerPrefs.GetInt ("tm");
        ts = PlayerPrefs.GetInt ("ts");
        tms = PlayerPrefs.GetInt ("tms");
        tm += m;
        ts += s;
        tms += ms;
        if (tms >= 100) {
            ts += tms / 100;
            tms = tms % 100;
        }
        if (ts >= 60) {
            tm += ts / 60;
            ts = ts % 60;
        }
        if (tm >= 60) {
            th += tm / 60;
            tm = tm % 60;
        }
        PlayerPrefs.SetInt ("th", th);
        PlayerPrefs.SetInt ("tm", tm);
        PlayerPrefs.SetInt ("ts", ts);
        PlayerPrefs.SetInt ("tms", tms);
        PlayerPrefs.Save ();
    }

    public void Infocall ()
    {
        // Adding zero still loads the stored totals into the fields that TotalWrite formats.
        TotalPlaytime (0, 0, 0);
        bestWrite ();
        TotalWrite ();
        info.SetActive (true);
        info2.SetActive (true);
    }

    /// <summary>
    /// Hides both panels that Infocall shows.
    /// </summary>
    public void Xxx ()
    {
        info.SetActive (false);
        info2.SetActive (false);
    }

    /// <summary>
    /// Pads each part to at least two digits. For example, 1:05:03.07 becomes "01:05:03.07", and
    /// hours above 99 print in full.
    /// </summary>
    void TotalWrite ()
    {

        string m = string.Empty;
        string s = string.Empty;
        string ms = string.Empty;
        string h = string.Empty;

        if (th < 10) {
            h = "0" + th;
        } else {
            h = th.ToString ();
        }
		
		
        if (tm < 10) {
            m = "0" + tm;
        } else {
            m = tm.ToString ();
        }

        if (ts < 10) {
            s = "0" + ts;
        } else {
            s = ts.ToString ();
        }
		
        if (tms < 10) {
            ms = "0" + tms;
        } else {
            ms = tms.ToString ();
        }
        a2.GetComponent<TextMesh> ().text = h + ":" + m + ":" + s + "." + ms;
    }

    void bestWrite ()
    {
        string m = string.Empty;
        string s = string.Empty;
        string ms = string.Empty;

        // BestRe holds minutes × 100 plus seconds, with hundredths as the fraction. For example,
        // 125.43 gives mm 1, ss 25 and mms 43, shown as "01:25.43"; a missing key shows
        // "00:00.00".
        float b = PlayerPrefs.GetFloat ("BestRe");
        int mm = (int)(b / 100);
        int ss = (int)(b - (mm * 100));
        int mms = (int)System.Math.Round((b - ((int)b)) * 100);
		
        if (mm < 10) {
            m = "0" + mm;
        } else {
            m = mm.ToString ();
        }
		
        if (ss < 10) {
            s = "0" + ss;
        } else {
            s = ss.ToString ();
        }
		
        if (mms < 10) {
            ms = "0" + mms;
        } else {
            ms = mms.ToString ();
        }
        a1.GetComponent<TextMesh> ().text = m + ":" + s + "." + ms;
    }
}
