/*
 * Produces six-digit one-time codes from a cryptographic random generator that is created once per
 * service instance and reused on every call.
 */
using System;
using System.Security.Cryptography;

namespace PelbeFen
{
    public class OtpService
    {
        private readonly RandomNumberGenerator _random;

        public OtpService()
        {
            _random = RandomNumberGenerator.Create();
        }

        public string GenerarOtp()
        {
            byte[] buffer = new byte[4];
            uint rango = 999999 - 100000 + 1;
            // limite is the largest multiple of rango (900000) that fits in a uint, 4294800000;
            // redrawing whenever valor reaches it keeps every remainder equally likely instead of
            // favouring low codes.
            uint limite = uint.MaxValue - (uint.MaxValue % rango);
            uint valor;

            do
            {
                _random.GetBytes(buffer);
                valor = BitConverter.ToUInt32(buffer, 0);
            }
            while (valor >= limite);

            // Results run from 100000 to 999999, so always six digits.
            return (100000 + valor % rango).ToString();
        }
    }
}
