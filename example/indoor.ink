// The ruins' story, in the subset of ink that the stand-in reads.
EXTERNAL StartDig()

=== dig_boss ===
The ground trembles. Something sleeps below. # awaken
~ StartDig()
-> END
