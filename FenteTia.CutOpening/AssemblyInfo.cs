// Added: the tests start the commands just behind the licence check, through the add-in's internal Core.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CutOpening.Tests")]
