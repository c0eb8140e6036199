/*
 * Wraps a Google Play receipt whose envelope carries a "Payload" string that is itself JSON. The
 * constructor parses both levels, keeping the inner text as Payload and its "signature" and "json"
 * fields as Signature and PurchaseData.
 */
#region NAMESPACES

using System;

using SimpleJSON;

#endregion // NAMESPACES


#region NAMESPACE

namespace Tarneeb.Purchases.Receipts
{

#region CLASSES

    public class GooglePlayReceipt : Receipt
    {
        private String _signature;
        private String _purchaseData; 

#region CONSTRUCTORS
        
        public GooglePlayReceipt(string payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }
            JSONNode jsonNode = JSON.Parse(payload);
            this._payload = jsonNode["Payload"].Value;
            // The second parse is needed because the outer field holds a JSON document encoded as
            // a string.
            JSONNode purchaseNode = JSON.Parse(this._payload);
            this._signature = purchaseNode["signature"].Value;
            this._purchaseData = purchaseNode["json"].Value;
        }

#endregion // CONSTRUCTORS


#region PROPERTIES

        public String PurchaseData
        {
            get { return this._purchaseData; }
        }

        public String Signature
        {
            get { return this._signature; }
        }


#endregion // PROPERTIES
    }


#endregion // CLASSES
}
#endregion // NAMESPACE
