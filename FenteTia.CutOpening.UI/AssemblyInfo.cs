// Added: the tests run the openings manager's buttons through the controllers its commands hold (internal to the UI).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CutOpening.Tests")]
