/*
 * A SeltaVioButton that can also show an old price next to the localized label.
 */
using System.Xml.Serialization;
using UnityEngine;


public class SeltaVioShopButton : SeltaVioButton
{
    #region Public Properties

    public GameObject oldPricePanel;
    public UILabel oldPriceLabel;
    public string oldPriceString;

    #endregion Public Properties

    #region Properties

    #endregion

    #region Refresh Methods

    protected override void RefreshLabel()
    {
        base.RefreshLabel();
        // The panel is shown only for a non-empty oldPriceString. The label's anchor then moves to
        // relative y -0.09, and back to 0 otherwise, keeping its x.
        this.oldPricePanel.SetActive(oldPriceString.Length > 0);
        
        if (this.oldPricePanel.activeSelf)
        {
            this.oldPriceLabel.text = this.oldPriceString;
            this.label.GetComponent<UIAnchor>().relativeOffset = new Vector2(this.label.GetComponent<UIAnchor>().relativeOffset.x, -0.09f);
        }
        else
        {
            this.label.GetComponent<UIAnchor>().relativeOffset = new Vector2(this.label.GetComponent<UIAnchor>().relativeOffset.x, 0.00f);
        }
    }

    #endregion Refresh Methods
}
