/*
 * Groups cart items that share one FO value. PartsCart.FONumbers creates each group from the first
 * item with that FO and adds later matches through Items.
 */
using System.Collections.ObjectModel;

namespace Vallador.DataModels
{
    public class PartsByFO
    {
        private string _FO;
        public string FO
        {
            get
            {
                return _FO;
            }
            set
            {
                _FO = value;
            }
        }

        private ObservableCollection<CartItem> _Items;
        public ObservableCollection<CartItem> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                _Items = value;
            }
        }

        /// <summary>
        /// The group starts with exactly one item; the FO passed in is stored as given and is not
        /// compared with item.FO.
        /// </summary>
        public PartsByFO(string FO, CartItem item)
        {
            this._FO = FO;
            this._Items = new ObservableCollection<CartItem>();
            this._Items.Add(item);
        }

        public void LoadData()
        {
            // Overwrites the group's FO and appends three fixed items without clearing the list.
            // Each item carries its own FO field, which is set separately from the group's FO.
            this._FO = "123456";

            Items.Add(new CartItem
            {
                PartNumber = "B-1982",
                Description = "Roller",
                OrderQty = 52,
                UnitPrice = "50000",
                FO = "123456"
            });

            Items.Add(new CartItem
            {
                PartNumber = "B-1983",
                Description = "Steel Roller",
                OrderQty = 52,
                UnitPrice = "50000",
                FO = "987654",
            });
            Items.Add(new CartItem
            {
                PartNumber = "B-19",
                Description = "Stuff",
                OrderQty = 52,
                UnitPrice = "50000",
                FO = "55555",
            });
        }
    }
}
