/*
 * Abstract base for store receipts: subclasses fill _payload in their constructors, and Payload
 * returns it unless overridden, as the App Store receipt does to decode it.
 */
#region NAMESPACES

using System;


#endregion // NAMESPACES


#region NAMESPACE

namespace Tarneeb.Purchases.Receipts
{

#region CLASSES

    public abstract class Receipt
    {

#region CONSTRUCTORS

        protected Receipt() {}

#endregion // CONSTRUCTORS


#region PROPERTIES

        public virtual String Payload
        {
            get { return this._payload; }
        }

        protected string _payload;

#endregion // PROPERTIES


    }

#endregion // CLASSES
}
#endregion // NAMESPACE
