using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Allgemeine Informationen über eine Assembly werden über die folgenden
// Attribute gesteuert. Ändern Sie diese Attributwerte, um die Informationen zu ändern,
// die mit einer Assembly verknüpft sind.
[assembly: AssemblyTitle("Lannetra.Components.Elster.DbUpdate")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Tallatix GmbH & Co. KG")]
[assembly: AssemblyProduct("Lannetra.Components.Elster.DbUpdate")]
[assembly: AssemblyCopyright("Tallatix GmbH & Co. KG")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Wird "ComVisible" auf "false" festgelegt, sind die Typen innerhalb dieser
// Assembly für COM-Komponenten unsichtbar. Falls auf diese Assembly von COM
// zugegriffen werden soll, "ComVisible" für diesen Typ auf "True" festlegen.
[assembly: ComVisible(false)]
