/*
 * Internal, empty subclass of FactorItem that declares no members of its own.
 */
using System.Xml.Serialization;
using FactorCheckLibrary.Configuration;


namespace FactorCheckLibrary.Configuration.SecureFP
{
    class FPSuccess : FactorItem
    {
    }
}
