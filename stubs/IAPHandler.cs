// Stand-in for the billing service (in-app purchases): every pack purchase answers unpaid and
// credits nothing.
using UnityEngine;

public class IAPHandler : MonoBehaviour
{
    public static IAPHandler Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void OnBuyPack_1() { Buy(1); }

    public void OnBuyPack_2() { Buy(2); }

    public void OnBuyPack_3() { Buy(3); }

    public void OnBuyPack_4() { Buy(4); }

    void Buy(int pack)
    {
        Debug.Log("billing: pack " + pack + " unpaid, nothing credited");
    }
}
