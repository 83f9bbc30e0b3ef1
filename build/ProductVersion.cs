// The product's version, kept in OpenAccess.SPI.ProductConstants, carried by every assembly of the
// product: each product project in build/ compiles this file.
[assembly: System.Reflection.AssemblyVersion(OpenAccess.SPI.ProductConstants.AssemblyVersion)]
