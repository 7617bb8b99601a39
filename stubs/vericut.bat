@echo off
rem Stand-in for the simulator's vericut.bat, a host program that can't be had here; point the
rem setting VERICUT_PATH at this file. It simulates nothing. Called in batch mode as BatchTool calls
rem the simulator:
rem   vericut.bat batch "vcProject=<project>" "LGFILNAM=<log>" ["auto-diff=<file>"] ["report=<file>"]
rem               ["ip=<file>"] ["save_vcreview=<file>"] ["optimize"] ["<parameter>=<value>" ...]
rem it writes the log with the project's name and no errors or warnings, and each other file it is
rem asked for. Called without "batch", as when a project is opened, it does nothing.
setlocal
if /i not "%~1"=="batch" exit /b 0
shift

rem Each "name=value" argument becomes the variable option_name.
:arguments
if "%~1"=="" goto write
for /f "tokens=1,* delims==" %%a in ("%~1") do set "option_%%a=%%b"
shift
goto arguments

:write
if not defined option_LGFILNAM exit /b 1
> "%option_LGFILNAM%" echo Batch simulation of %option_vcProject%
>> "%option_LGFILNAM%" echo Errors: 0
>> "%option_LGFILNAM%" echo Warnings: 0
for %%o in (auto-diff report ip save_vcreview) do if defined option_%%o call :output "%%option_%%o%%"
exit /b 0

:output
> "%~1" echo Batch simulation output of %option_vcProject%
exit /b 0
