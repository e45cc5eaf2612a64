/*
 * Reconciles the per-room price rows of each order with the order's paid amount, editing the
 * DataSet in place. For each Order row it follows the links from order to Rooms group, from group
 * to Room rows, from rooms to Prices links, and from links to Price rows, then sums those prices.
 * When the sum differs from paid, the paid amount is split evenly over the price rows and each
 * room's RoomPrice is recomputed from them. The five row sequences are lazy views over the tables,
 * so every query rereads the current rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using PluginProfit.Properties;
using System.Data.Odbc;
using System.Collections;
using TorsaLin;

namespace PluginProfit
{
    /// <summary>
    /// The constructor needs all five named tables; a missing name yields a null table and the
    /// constructor throws.
    /// </summary>
    public class PriceCorrector
    {
        readonly IEnumerable<DataRow> _orders;
        readonly IEnumerable<DataRow> _orderRooms;
        readonly IEnumerable<DataRow> _rooms;
        readonly IEnumerable<DataRow> _orderPrices;
        readonly IEnumerable<DataRow> _prices;

        readonly DataSet _data;

        public PriceCorrector(DataSet data)
        {
            _data = data;
            _orders = data.Tables["Order"].Rows.Cast<DataRow>();
            _orderRooms = data.Tables["Rooms"].Rows.Cast<DataRow>();
            _rooms = data.Tables["Room"].Rows.Cast<DataRow>();
            _orderPrices = data.Tables["Prices"].Rows.Cast<DataRow>();
            _prices = data.Tables["Price"].Rows.Cast<DataRow>();
        }

        /// <summary>
        /// An exception on one order is written to the console and the loop goes on, so edits made
        /// to earlier orders remain. The same DataSet passed in is returned.
        /// </summary>
        public DataSet Correct()
        {
            foreach (var order in _orders)
            {
                try
                {
                    CorrectOrder(order);
                }
                catch
                {
                    Console.WriteLine(@"Error of price correction was occured!");
                }
            }

            return _data;
        }

        /// <summary>
        /// Only the first Rooms group of the order is used; with no match FirstOrDefault gives 0,
        /// and group 0 is then searched.
        /// </summary>
        void CorrectOrder(DataRow book)
        {
            var groupId = GetRoomGroupId(book);
            var ordersIds = GetOrderRoomsIds(groupId);
            var prices = GetRoomsPrices(ordersIds);
            var orderPrice = GetRoomsTotalPrice(prices);
            
            var bookPrice = book["paid"].ToDecimal();

            // Exact decimal comparison, so any difference triggers the rewrite.
            if (bookPrice != orderPrice)
            {
                CorrectOrderPrices(groupId, prices, bookPrice);
            }
        }

        void CorrectOrderPrices(int roomsGroupId, List<DataRow> prices, decimal totalPrice)
        {
            var count = prices.Count;
            // Clamping to 1 avoids division by zero; with no price rows nothing is written, but
            // room totals are still recomputed.
            if (count < 1)
            {
                count = 1;
            }

            // Example: paid 300 over three price rows gives 100 each.
            var correctedPrice = totalPrice/count;

            foreach (DataRow priceRow in prices)
            {
                priceRow["Price"] = correctedPrice;
            }

            // Must run after the prices are written, because RoomPrice is summed from the new
            // values.
            CorrectRoomTotalPrice(roomsGroupId);
        }

        int GetRoomGroupId(DataRow book)
        {
            return _orderRooms.Where(o => o["Order_Id"].ToInt() == book["Order_Id"].ToInt()).Select(o => o["Rooms_id"].ToInt()).FirstOrDefault();
        }

        List<int> GetOrderRoomsIds(int roomsGroupId)
        {
            return _rooms.Where(r => r["Rooms_Id"].ToInt() == roomsGroupId).Select(r => r["Room_id"].ToInt()).ToList();
        }

        List<DataRow> GetRoomsPrices(List<int> roomsIds)
        {
            var pricesIds = _orderPrices.Where(r => roomsIds.Contains(r["Room_id"].ToInt())).Select(r => r["Prices_id"].ToInt()).ToList();

            // Selection is by id membership, so a Price row linked to several rooms of the group
            // appears once.
            return _prices.Where(r => pricesIds.Contains(r["Prices_id"].ToInt())).ToList();
        }

        void CorrectRoomTotalPrice(int roomsId)
        {
            var rooms = _rooms.Where(r => r["Rooms_Id"].ToInt() == roomsId);

            foreach (var room in rooms)
            {
                var pricesIds = GetPricesGroupId(room);

                room["RoomPrice"] = _prices.Where(p => pricesIds.Contains(p["Prices_id"].ToInt())).Sum(p => p["Price"].ToDecimal());
            }
        }

        List<int> GetPricesGroupId(DataRow room)
        {
            return _orderPrices.Where(r => room["Room_Id"].ToInt() == r["Room_id"].ToInt()).Select(r => r["Prices_id"].ToInt()).ToList();
        }

        decimal GetRoomsTotalPrice(List<DataRow> prices)
        {
            return prices.Sum(p => p["Price"].ToDecimal());
        }
    }
}
