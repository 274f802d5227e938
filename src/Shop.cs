/*
 * Drives the shop panel. Every frame it copies the current prices from AutoClickManager and the
 * damage multiplier from GameManager into its labels. The button handlers open, toggle or close
 * the panel.
 */
using TMPro;
using UnityEngine;

public class Shop : MonoBehaviour
{
    public GameObject shopPanel;
    public TextMeshProUGUI costText;
    public AutoClickManager autoClickPrice;
    public TextMeshProUGUI heartsCostText;
    public TextMeshProUGUI dmgMultiText;
    public TextMeshProUGUI heartsCostsText;
    public TextMeshProUGUI armourCostPrice;

    private void Update()
    {
        costText.text = "Cost: " + autoClickPrice.autoClickPrice.ToString();
        // heartsCostText shows the damage-upgrade price, and heartsCostsText below shows the
        // heart-conversion price.
        heartsCostText.text = "Cost: " + autoClickPrice.damageMultiplierPrice.ToString();
        // A high sibling index draws the shop after, and so above, earlier siblings in the canvas;
        // the win screen uses 101 to stay above it.
        this.transform.SetSiblingIndex(100);
        dmgMultiText.text = GameManager.instance.dmgModifier.ToString() + "x";
        heartsCostsText.text = "Cost: " + autoClickPrice.heartsConvertPrice.ToString();
        armourCostPrice.text = "Cost: " + autoClickPrice.armourCostPrice.ToString();
    }


    public void OnClicck()
    {
      
        if (shopPanel.activeInHierarchy)
        {
            shopPanel.SetActive(false);
        }
        else
        {
            shopPanel.SetActive(true);
        }
    }

    public void OnClose()
    {
        shopPanel.SetActive(false);
    }
}
