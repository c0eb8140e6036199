/*
 * Keeps one persistent object that connects IAPManager's purchase response event to the
 * CurrencyManager on the same GameObject. The handler is added when the object is enabled and
 * removed when it is disabled. Awake runs before OnEnable, so the CurrencyManager is already found
 * when the handler is attached.
 */
using Tarneeb.Currency;
using Tarneeb.Purchases;
using UnityEngine;

namespace Tarneeb.Global
{
    public class GameManager : MonoBehaviour
    {
        private static GameManager _instance;

        private IAPManager _iAPManager;
        private CurrencyManager _currencyManager;

        private void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                _instance = this;
            }

            DontDestroyOnLoad(gameObject);

            _iAPManager = IAPManager.Instance;
            _currencyManager = GetComponent<CurrencyManager>();
        }

        private void OnEnable()
        {
            IAPManager.Instance.OnBuyVirtualGoodResponse += _currencyManager.OnBuyVirtualGoodResponse;
        }
        
        private void OnDisable()
        {
            IAPManager.Instance.OnBuyVirtualGoodResponse -= _currencyManager.OnBuyVirtualGoodResponse;
        }

    }
}
