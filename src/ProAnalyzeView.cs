/*
 * Shows a move-quality breakdown (best, good, weak, bad) as four stacked fill bars, or a
 * "calculating" state when no marks exist yet. Init picks the state from the JSON marks property:
 * OnProcessDiagram shows the progress panel with zeroed bars, and OnReadyDiagram unpacks the
 * counts and shows the result panel. SettingUp writes the localized count labels and animates each
 * image's fill to a cumulative share computed by FillValue. Init also shows or hides the view
 * button and result view depending on whether a game is running.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Prime31.ZestKit;

public class ProAnalyzeView : MonoBehaviour
{
    public Text textMsg;

    public Text textBest;
    public Text textGood;
    public Text textWeak;
    public Text textBad;

    public Image imageBest;
    public Image imageGood;
    public Image imageWeak;
    public Image imageBad;

    public Button btnView;

    public GameObject calculationProgressView;
    public GameObject calculationResultView;

    public GameObject resultView;

    public void Init(JProperty marks)
    {

        // A null property or an empty array means the analysis is not computed yet, so the
        // progress state is shown.
        if (marks == null || ((JArray)marks.Value).Count == 0)
            OnProcessDiagram();
        else
            OnReadyDiagram(marks);

        // The view button and the result view are visible only while Hlp.Chess.IsGame() is true.
        if (Hlp.Chess.IsGame())
        {
            ShowViewButton();
        }
        else
        {
            HideViewButton();
        }
    }

    protected void SettingUp(int best, int good, int weak, int bad)
    {
        textBest.text = Hlp.i18n("id.str.moves.best", best.ToString());
        textGood.text = Hlp.i18n("id.str.moves.good", good.ToString());
        textWeak.text = Hlp.i18n("id.str.moves.weak", weak.ToString());
        textBad.text = Hlp.i18n("id.str.moves.bad", bad.ToString());

        // Fills are cumulative, so the bars stack and each image ends where the next category
        // starts. For example, counts 2, 3, 1 and 4 give a total of 10 and fills of 0.2, 0.5, 0.6
        // and 1.0.
        int total = best + good + weak + bad;

        if (total != 0)
        {
            float valueBest = FillValue(total, best);
            float valueGood = FillValue(total, good) + valueBest;
            float valueWeak = FillValue(total, weak) + valueGood;
            float valueBad = FillValue(total, bad) + valueWeak;

            // Each tween restarts from 0 and runs for a duration of 2 on every call.
            imageBest.ZKfillAmountTo(valueBest, 2).setFrom(0).start();
            imageGood.ZKfillAmountTo(valueGood, 2).setFrom(0).start();
            imageWeak.ZKfillAmountTo(valueWeak, 2).setFrom(0).start();
            imageBad.ZKfillAmountTo(valueBad, 2).setFrom(0).start();
        }
        else
        {
            // With no moves the fills are set at once, without a tween.
            imageBest.fillAmount = 0.0f;
            imageGood.fillAmount = 0.0f;
            imageWeak.fillAmount = 0.0f;
            imageBad.fillAmount = 0.0f;
        }
    }

    public void OnProcessDiagram()
    {
        // The button stays disabled until results are ready.
        btnView.interactable = false;
        SettingUp(0, 0, 0, 0);
        textMsg.text = Hlp.i18n("id.str.calc.result");
        calculationProgressView.SetActive(true);
        calculationResultView.SetActive(false);
    }
    public void OnReadyDiagram(JProperty marks)
    {
        JArray marksArray = (JArray)marks.Value;
        // The array is read in reverse: element 3 is best and element 0 is bad. Any other length
        // still shows the ready state, but with all counts at zero.
        if (marksArray.Count == 4)
            OnReadyDiagram((int)marksArray[3], (int)marksArray[2], (int)marksArray[1], (int)marksArray[0]);
        else
            OnReadyDiagram(0, 0, 0, 0);
    }
    public void OnReadyDiagram(int best, int good, int weak, int bad)
    {
        btnView.interactable = true;
        SettingUp(best, good, weak, bad);
        calculationResultView.SetActive(true);
        calculationProgressView.SetActive(false);
        textMsg.text = Hlp.i18n("id.str.ready");
    }

    public void HideViewButton()
    {
        btnView.gameObject.SetActive(false);
        resultView.SetActive(false);
    }

    public void ShowViewButton()
    {
        btnView.gameObject.SetActive(true);
        resultView.SetActive(true);
    }

    protected float FillValue(int total, int value)
    {
        // This guard keeps a zero total from causing a division. Otherwise the result is value's
        // share of total, in 0..1 when value ≤ total.
        if (value == 0 || total == 0)
            return 0;
        return (float)value / total;
    }
}
