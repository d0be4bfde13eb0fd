/*
 * Keeps one day's sign-in button in one of four states, shown through three child objects and
 * saved to PlayerPrefs under buttonID as the enum's integer. init() loads the saved state, which
 * falls back to NotSignIn when the key is missing, applies its visuals and writes it back.
 * SetBtnState and SignIn change the state and save it the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignInButtonCtr : MonoBehaviour
{
    [SerializeField] private string buttonID;

    [HideInInspector] public SignInBtnState m_SignInState;

    [SerializeField] private GameObject yellowBtn;
    [SerializeField] private GameObject hasChecked;
    [SerializeField] private GameObject blueBtn;

    /// <summary>
    /// Saved as the integers 0 to 3, so reordering these values changes what stored states mean.
    /// </summary>
    public enum SignInBtnState
    {
        None,
        NotSignIn,
        SignIn,
        Signed,
    }

    public void init()
    {
        m_SignInState = GetButtonState(PlayerPrefs.GetInt(buttonID));
        init(m_SignInState);
        SaveButtonState();
    }


    // Update is called once per frame
    void Update()
    {
    }

    public void SignIn()
    {
        SetButtonAsSigned();
    }

    SignInBtnState GetButtonState(int id)
    {
        // The default of 1 is NotSignIn.
        return (SignInBtnState)PlayerPrefs.GetInt(buttonID, 1);
    }

    public void SetBtnState(SignInBtnState signInBtnState)
    {
        m_SignInState = signInBtnState;
        init(signInBtnState);
        SaveButtonState();
    }

    void SaveButtonState()
    {
        PlayerPrefs.SetInt(buttonID, (int)m_SignInState);
    }

    //默认显示的状态1
    void init(SignInBtnState signInBtnState)
    {
        // None leaves all three objects as they were; Signed shows the yellow button with the
        // check mark on top of it.
        m_SignInState = signInBtnState;
        switch (signInBtnState)
        {
            case SignInBtnState.None:
                break;
            case SignInBtnState.NotSignIn:
                blueBtn.gameObject.SetActive(false);
                yellowBtn.gameObject.SetActive(true);
                hasChecked.gameObject.SetActive(false);
                break;
            case SignInBtnState.SignIn:
                blueBtn.gameObject.SetActive(true);
                yellowBtn.gameObject.SetActive(false);
                hasChecked.gameObject.SetActive(false);
                break;
            case SignInBtnState.Signed:
                blueBtn.gameObject.SetActive(false);
                yellowBtn.gameObject.SetActive(true);
                hasChecked.gameObject.SetActive(true);
                break;
        }
    }

    void SetButtonAsSigned()
    {
        init(SignInBtnState.Signed);
        SaveButtonState();
    }
}
