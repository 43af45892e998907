/*
 * Handles the Unity IAP purchase-completed callback. The product's definition id picks the reward:
 * the gem pack adds 45 to ShopManager's saved gem count and refreshes the ShopUI on shopCanvas,
 * and a null product grants nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour
{
    //Assign it to the shopUI gameobject
    public GameObject shopCanvas;

    public void OnPurchaseCompleted(Product product)
    {
        if(product != null)
        {
            switch(product.definition.id)
            {
                case "gem.45":
                    print("You have Successfully purchased Handful of gems");
                    ShopManager.Instance.Gem += 45;
                    shopCanvas.GetComponent<ShopUI>().UpdateUI();
                    break;



                default:
                        print("This Product is not defined");
                    break;
            }
        }
    }
}
