/*
 * Returns an IP address as a string.
 */
using System;
namespace CalbeVio.Interfaces
 {
     public interface IIPAddressManager
     {
         String GetIPAddress(); 
     }
 }
