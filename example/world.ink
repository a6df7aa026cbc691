// The outdoor world's story, in the subset of ink that the stand-in reads.
EXTERNAL StartDig()

=== elder ===
# portrait_elder
Welcome, digger. # voiceline: 1
The old ones buried their secrets here. # speed: 40 # bridge
Take this amulet. # voiceline: 2 # crow
-> END

=== gate ===
The gate hums. # gatecollider
-> END

=== dig_fight ===
The soil is loose here.
~ StartDig()
-> END

=== dig_vision ===
Something glimmers below.
~ StartDig()
-> END

=== dig_plain ===
A good spot to dig.
~ StartDig()
-> END
