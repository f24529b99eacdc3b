/*
 * Read-only product record: the constructor stores an ID, name, description and price, and each
 * getter returns one of them. The price is kept as text, exactly as given.
 */
using UnityEngine;

namespace EvneTix.ChannelSDK.Common
{
    /**
     * 商品信息结构体
     */
    public class ProductInfo
    {
        private string ProductID;
        private string ProductName;
        private string ProductDes;
        private string ProductPrice;
        public ProductInfo(string _id, string _name, string _Des, string _Price) {
            ProductID = _id;
            ProductName = _name;
            ProductDes = _Des;
            ProductPrice = _Price;
        }
        public string getProductID(){
            return ProductID;
        }
        public string getProductName(){
            return ProductName;
        }
        public string getProductDes(){
            return ProductDes;
        }
        public string getProductPrice(){
            return ProductPrice;
        }
    }
}
