/*
 * Holds one sale line's name, quantity, unit, VAT symbol, unit price, gross amount, type byte and
 * discount, all set by the constructor. Afterwards only quantity and gross can change, through
 * their setters.
 */
using System.Windows.Forms;
using KWKasiarzPlugin;

namespace KWKasiarz2
{
    class TransactionLine
    {
        #region Zmienne
        private string _name;
        private double _quantity;
        private string _unit;
        private char _vat;
        private decimal _price;
        private decimal _gross;
        private byte _typ;
        private decimal _discount;
        
        #endregion

        #region Konstruktory

        /// <summary>
        /// Stores each argument unchanged with no checks, so a null name or unit, or a negative
        /// quantity or price, is kept as given.
        /// </summary>
        public TransactionLine(string name, double quantity, string unit, char vat, decimal price, decimal gross,byte typ, decimal discount)
	    {
            _name = name;
            _quantity = quantity;
            _unit = unit;
            _vat = vat;
            _price = price;
            _gross = gross;
            _typ = typ;
            _discount = discount;
	    }

        #endregion

        #region Wlasciwosci

        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Setting this does not recompute Gross, so a caller that changes quantity must update
        /// Gross itself.
        /// </summary>
        public double Guantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                _quantity = value;
            }
        }

        public string Unit
        {
            get
            {
                return _unit;
            }
        }

        public char Vat
        {
            get
            {
                return _vat;
            }
        }

        public decimal Price
        {
            get
            {
                return _price;
            }
        }

        /// <summary>
        /// Nothing in this class ties this value to Price, Guantity or Discount.
        /// </summary>
        public decimal Gross
        {
            get
            {
                return _gross;
            }
            set
            {
                _gross = value;
            }
        }


        public byte Typ
        {
            get
            {
                return _typ;
            }
        }

        public decimal Discount
        {
            get
            {
                return _discount;
            }
        }


        #endregion
    }
}
