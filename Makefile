CS = mcs -r:System.Windows.Forms -r:System.Drawing

Tetris.exe: src/*.cs
	$(CS) -out:$@ $^

test:
	$(CS) -main:Tetris.Tests -out:Tests.exe src/*.cs tests/*.cs
	mono Tests.exe
