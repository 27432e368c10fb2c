/*
 * A toast that shows its text for lifeTime seconds and then destroys its own GameObject, either
 * when the time runs out or when it is closed by hand.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashMessage : MonoBehaviour
{
    public Text textMessage;
    public float lifeTime = 3;
    protected float pastTime;

    public void Init(string msg)
    {
        pastTime = 0;
        textMessage.text = msg;
        ShowFlashMsg();
    }

    public void ShowFlashMsg()
    {
        gameObject.SetActive(true);
    }

    void Update()
    {
        // The count advances only while the object is active, since Unity calls Update only on
        // active objects.
        pastTime += Time.deltaTime;
        if (pastTime >= lifeTime)
        {
            HideFlashMsg();
        }
    }

    public void OnClickClose()
    {
        HideFlashMsg();
    }

    protected void HideFlashMsg()
    {
        Destroy(gameObject);
    }
}
