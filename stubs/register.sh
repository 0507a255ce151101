# Source this: does the installer's part for the devenv.exe stand-in. It keeps Mono's registry in
# the repo's .registry/ folder and writes HKLM\SOFTWARE\Microsoft\VisualStudio\7.0 InstallDir there.
stubs=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
export MONO_REGISTRY_PATH=$stubs/../.registry MONO_IOMAP=all
key=$MONO_REGISTRY_PATH/LocalMachine/software/microsoft/visualstudio/7.0
mkdir -p "$key"
echo "<values><value name=\"InstallDir\" type=\"string\">$stubs/devenv/bin/Debug/net48/</value></values>" > "$key/values.xml"
