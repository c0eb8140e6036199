/*
 * Wraps an App Store receipt: the constructor pulls the Base64 "Payload" field out of the JSON
 * envelope, Payload decodes it to UTF-8 text on every read, and Base64EncodedPayload returns it
 * unchanged.
 */
#region NAMESPACES

using System;
using System.Text;
using SimpleJSON;

#endregion // NAMESPACES


#region NAMESPACE

namespace Tarneeb.Purchases.Receipts
{

#region CLASSES

    public class AppStoreReceipt : Receipt
    {

#region CONSTRUCTORS

        public AppStoreReceipt(string payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }
            JSONNode jsonNode = JSON.Parse(payload);
            this._payload = jsonNode["Payload"].Value;
        }

#endregion // CONSTRUCTORS


#region PROPERTIES

        public String Base64EncodedPayload
        {
            get { return this._payload; }
        }

        public override String Payload
        {
            get {
                // Throws FormatException if the stored field is not valid Base64.
                byte[] data = System.Convert.FromBase64String(this._payload);
                return Encoding.UTF8.GetString(data);
            }
        }

#endregion // PROPERTIES

    }

#endregion // CLASSES


}   

#endregion // NAMESPACE
