[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RPF.Tests")]
