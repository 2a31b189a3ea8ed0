/*
 * Holds four string values for one line item, exposed as get/set properties, with the constructor
 * writing the backing fields directly.
 */
using System;

namespace Vallador.DataModels
{
    
    public class LineItem
    {
        private string _Sequence;
        private string _Qty;
        private string _Description;
        private string _Model;
        public string Sequence
        {
            set
            {
                // Assigning a null value throws NullReferenceException because Equals is called on
                // the new value; the constructor bypasses this and accepts nulls.
                if (!value.Equals(_Sequence))
                    _Sequence = value;

            }
            get
            {
                return _Sequence;
            }
        }
        public string Qty
        {
            set
            {
                if (!value.Equals(_Qty))
                    _Qty = value;

            }
            get
            {
                return _Qty;
            }
        }
        public string Description
        {
            set
            {
                if (!value.Equals(_Description))
                    _Description = value;
            }
            get
            {
                return _Description;
            }
        }
        public string Model
        {
            set
            {
                if (!value.Equals(_Model))
                    _Model = value;

            }
            get
            {
                return _Model;
            }
        }
        public LineItem(string Sequence, string Qty, string Desc, string Model)
        {
            this._Sequence = Sequence;
            this._Qty = Qty;
            this._Description = Desc;
            this._Model = Model;
        }
    }
}
