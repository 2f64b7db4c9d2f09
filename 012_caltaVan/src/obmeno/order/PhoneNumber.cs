/*
 * Serializable phone number split into a country number and a national number.
 */
using System;

namespace obmeno.order{

[Serializable]
public class PhoneNumber {
  public string country_no;
  public string national_phone_no;

}

}
